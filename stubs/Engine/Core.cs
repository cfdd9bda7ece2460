// Stand-in for the Unity engine (UnityEngine core: objects, components, transforms, behaviours)
// so the game's scripts can run without it. Written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, where it keeps the object alive when
        /// another scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
                return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        /// <summary>
        /// Only Awake is run for components that become active here. Unity would also call OnEnable
        /// on activation and OnDisable on deactivation, and this stub never calls either.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value)
                Engine.AwakeActivated(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || typeof(UnityEngine.UI.Graphic).IsAssignableFrom(type))
                MakeRectTransform();
            if (type == typeof(RectTransform))
                return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Serializer.Init(c, 0);
            // Unity calls OnEnable right after Awake when a behaviour is added to an active
            // object. Here only Awake runs, and none runs while a scene is being built.
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (!Engine.building && activeInHierarchy)
                    Engine.Awake(mb);
            }
            return c;
        }

        // A UI object's transform is a RectTransform; the old one's place and links are kept.
        void MakeRectTransform()
        {
            if (transform is RectTransform)
                return;
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.gameObject = this;
            rt.localPosition = old.localPosition;
            rt.localScale = old.localScale;
            rt.eulerAngles = old.eulerAngles;
            rt.parentTransform = old.parentTransform;
            rt.children = old.children;
            foreach (Transform child in rt.children)
                child.parentTransform = rt;
            if (rt.parentTransform != null)
                rt.parentTransform.children[rt.parentTransform.children.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            transform = rt;
        }

        /// <summary>
        /// Any tag string is accepted in this stub, and an unknown tag gives null. Unity throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// World position here is the parent's position plus the local offset, so parent rotation
        /// and scale are ignored. Unity applies both.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // As in Unity, the world position stays unless worldPositionStays is false.
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            // Only position is kept here. With worldPositionStays true, Unity also keeps world
            // rotation and scale.
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Engine.now + time });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This starts even on an inactive object, unlike Unity, which logs an error and does
            // not start a coroutine there.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.StepCoroutine(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (ReferenceEquals(c.owner, this))
                    Engine.StopCoroutine(c);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int steppedFrame = -1;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // What the engine's serializer does to a new component: public fields left null become
    // "" (string), empty arrays, new lists and new [Serializable] class instances, inside
    // [Serializable] class instances too.
    static class Serializer
    {
        /// <summary>
        /// Only public fields are filled, unlike Unity, which also serializes private fields marked
        /// [SerializeField].
        /// </summary>
        internal static void Init(object target, int depth)
        {
            if (depth > 7)
                return;
            foreach (System.Reflection.FieldInfo f in target.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    continue;
                Type t = f.FieldType;
                object current = f.GetValue(target);
                if (current != null)
                {
                    if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t))
                        Init(current, depth + 1);
                    continue;
                }
                if (t == typeof(string))
                    f.SetValue(target, "");
                else if (t.IsArray)
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                         && t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                    Init(value, depth + 1);
                }
            }
        }
    }
}
