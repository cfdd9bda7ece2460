// Stand-in for the Unity engine's player loop (scene loading, Awake/Start/Update, Invoke,
// coroutines, end-of-frame destruction) so the game's scripts can run without it.
// Engine is the host-facing side: the host registers scene builders and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal const double Eps = 1e-5;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static HashSet<string> scenesAsked = new HashSet<string>();
        internal static List<int> pendingLoads = new List<int>();
        internal static bool building;
        internal static int frameCount;
        internal static double now;
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            scenesAsked.Clear();
            pendingLoads.Clear();
            building = false;
            frameCount = 0;
            now = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Clear();
            Application.targetFrameRate = 30;
            Application.Clear();
            QualitySettings.vSyncCount = 0;
            PlayerPrefs.Clear();
            Random.Reseed();
            DG.Tweening.DOTween.Clear();

            // Like the engine's domain reload: every static of the game's behaviours starts over.
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                if (!typeof(MonoBehaviour).IsAssignableFrom(t) || t.ContainsGenericParameters)
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void LoadFirstScene(int buildIndex)
        {
            scenesAsked.Add(scenes[buildIndex].Key);
            LoadNow(buildIndex);
            FlushDestroy();
        }

        /// <summary>
        /// Each frame lasts exactly 1/targetFrameRate seconds of game time, unlike Unity, where
        /// deltaTime follows real time. Only Start, Update, Invoke targets and coroutines run, so
        /// LateUpdate, FixedUpdate, OnEnable, OnDisable and OnDestroy are never called in this
        /// stub.
        /// </summary>
        public static void Frame()
        {
            double dt = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            frameCount++;
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = (float)dt;

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.awoken && !b.started && Runs(b))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour b in snapshot)
                if (!b.destroyed && b.started && Runs(b))
                    Call(b, "Update");

            foreach (PendingInvoke i in invokes.Where(i => i.due <= now + Eps).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Remove(i) || i.owner.destroyed)
                    continue;
                if (FindMethod(i.owner.GetType(), i.method) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else
                    Call(i.owner, i.method);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    StopCoroutine(c);
                else if (c.steppedFrame != frameCount && c.resumeAt <= now + Eps && (c.waitFor == null || c.waitFor.done))
                    StepCoroutine(c);
            }

            DG.Tweening.DOTween.Step(dt);

            Input.EndFrame();
            FlushDestroy();
            int[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (int index in loads)
                LoadNow(index);
            FlushDestroy();
        }

        public static void Advance(float seconds)
        {
            double dt = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(go => go.name == name);
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform p = go.transform.parent; p != null; p = p.parent)
                path = p.gameObject.name + "/" + path;
            return path;
        }

        public static List<string> ScreenText()
        {
            List<string> lines = new List<string>();
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    AddText(go.transform, lines);
            return lines;
        }

        static void AddText(Transform t, List<string> lines)
        {
            // A closed panel (scale 0) draws nothing, like the renderer.
            if (!t.gameObject.activeInHierarchy || t.localScale.x == 0f)
                return;
            foreach (TMPro.TMP_Text text in t.gameObject.GetComponents<TMPro.TMP_Text>())
                if (text.enabled && text.color.a > 0.001f && !string.IsNullOrWhiteSpace(text.text))
                    lines.Add(PathOf(t.gameObject) + ": " + text.text);
            // Art is blank: an image with a sprite is drawn as the sprite's name.
            foreach (UnityEngine.UI.Image image in t.gameObject.GetComponents<UnityEngine.UI.Image>())
                if (image.enabled && image.sprite != null && image.color.a > 0.001f)
                    lines.Add(PathOf(t.gameObject) + ": [" + image.sprite.name + "]");
            foreach (Transform child in t.children.ToArray())
                AddText(child, lines);
        }

        // ---- engine side ----

        static bool Runs(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        // Components of an object that just became active in hierarchy get their Awake.
        internal static void AwakeActivated(GameObject go)
        {
            if (building)
                return;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy && IsUnder(b.transform, go.transform))
                    Awake(b);
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root)
                    return true;
            return false;
        }

        /// <summary>
        /// Loading here destroys nothing by itself, unlike Unity's single-mode load, which destroys
        /// the previous scene's objects except those kept with DontDestroyOnLoad.
        /// </summary>
        static void LoadNow(int buildIndex)
        {
            building = true;
            scenes[buildIndex].Value();
            building = false;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                    Awake(b);
        }

        static void FlushDestroy()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                if (o is GameObject go)
                    DestroyObject(go);
                else if (o is Component c && !(c is Transform) && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour b)
                        behaviours.Remove(b);
                }
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform.children.ToArray())
                DestroyObject(child.gameObject);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                    behaviours.Remove(b);
            }
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        internal static void StepCoroutine(Coroutine c)
        {
            c.steppedFrame = frameCount;
            c.resumeAt = 0;
            c.waitFor = null;
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                StopCoroutine(c);
                return;
            }
            // Only WaitForSeconds and a Coroutine make the routine wait. Any other yielded value,
            // including a bare IEnumerator that Unity would run as a nested coroutine, resumes it
            // on the next frame.
            if (c.routine.Current is WaitForSeconds w)
                c.resumeAt = now + w.seconds;
            else if (c.routine.Current is Coroutine nested)
                c.waitFor = nested;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        // Awake/Start/Update/Invoke targets: any access level, declared on the class or a base.
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methodCache.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methodCache[key] = found;
            return found;
        }

        static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine: the exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
