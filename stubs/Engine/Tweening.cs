// Stand-in for DOTween (DG.Tweening) so the game's scripts can run without it. Tweens run over
// game time (stepped by Engine.Frame) with linear easing and land exactly on their end values.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic,
        InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo,
        InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack,
        InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal Action onComplete;
        internal bool killed, paused;
        internal Sequence owner;
        internal int createdFrame = Engine.frameCount;
        internal double elapsed;

        internal virtual double Length { get { return 0; } }
        internal double Total { get { return Length * (loops < 0 ? 1 : loops); } }
        // Plays the tween to x seconds after its delay (x grows frame by frame).
        internal virtual void Advance(double x) { }
        internal virtual void Rewind() { }
        internal virtual void Detach() { }
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal Action begin;
        internal Action<float> set;
        internal bool captured, appliedAtOnce;

        internal override double Length { get { return duration; } }

        internal override void Advance(double x)
        {
            if (!captured)
            {
                captured = true;
                begin();
            }
            if (duration <= 0 || (loops >= 0 && x >= Total - Engine.Eps))
                set(1f);
            else
                set((float)(x % duration / duration));
        }

        // Undoes the at-once application of a zero-length tween; it then plays normally.
        internal override void Detach()
        {
            if (!appliedAtOnce)
                return;
            set(0f);
            captured = false;
            appliedAtOnce = false;
        }
    }

    public class Sequence : Tween
    {
        internal class Item
        {
            public Tween tween;
            public double start;
            public bool done;
        }

        internal List<Item> items = new List<Item>();
        internal double length, lastStart;
        int loop;

        internal override double Length { get { return length; } }

        internal void Add(Tween t, double start)
        {
            DOTween.active.Remove(t);
            t.Detach();
            t.owner = this;
            if (t.loops < 0)
                t.loops = 1;
            items.Add(new Item { tween = t, start = start });
            length = Math.Max(length, start + t.delay + t.Total);
        }

        internal override void Advance(double x)
        {
            while (true)
            {
                double b = Math.Min(x - loop * length, length);
                foreach (Item it in items.ToArray())
                {
                    if (killed)
                        return;
                    double ix = b - it.start - it.tween.delay;
                    if (it.done || it.tween.killed || ix < -Engine.Eps)
                        continue;
                    bool end = ix >= it.tween.Total - Engine.Eps;
                    it.tween.Advance(end ? it.tween.Total : Math.Max(ix, 0));
                    if (end)
                    {
                        it.done = true;
                        if (it.tween.onComplete != null)
                            DOTween.Callback(it.tween.onComplete);
                    }
                }
                if (length <= Engine.Eps || (loops >= 0 && loop + 1 >= loops) || x - loop * length < length - Engine.Eps)
                    return;
                loop++;
                Rewind(false);
            }
        }

        internal override void Rewind() { Rewind(true); }

        void Rewind(bool all)
        {
            if (all)
                loop = 0;
            foreach (Item it in items)
            {
                it.done = false;
                it.tween.Rewind();
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = active.ToArray();
            foreach (Tween t in all)
                t.Kill(complete);
            return all.Length;
        }

        internal static void Clear() { active.Clear(); }

        // One frame: each stand-alone tween (creation order) starts the frame after it was made.
        internal static void Step(double dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.owner != null)
                {
                    active.Remove(t);
                    continue;
                }
                if (t.paused || t.createdFrame == Engine.frameCount)
                    continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                if (t is Tweener tw && tw.appliedAtOnce)
                {
                    Finish(t);
                    continue;
                }
                t.elapsed += dt;
                double x = t.elapsed - t.delay;
                if (x < -Engine.Eps)
                    continue;
                bool done = t.loops >= 0 && x >= t.Total - Engine.Eps;
                t.Advance(done ? t.Total : Math.Max(x, 0));
                if (done && !t.killed)
                    Finish(t);
            }
        }

        internal static void Finish(Tween t)
        {
            t.killed = true;
            active.Remove(t);
            if (t.onComplete != null)
                Callback(t.onComplete);
        }

        // As DOTween's safe mode: an exception in a callback is logged and the tweens go on.
        internal static void Callback(Action onComplete)
        {
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // Every shortcut: a zero-length tween applies its end value at once.
        internal static Tweener Make(object target, float duration, Action begin, Action<float> set)
        {
            Tweener t = new Tweener { target = target, duration = duration, begin = begin, set = set };
            active.Add(t);
            // As DOTween's safe mode: a tween on a missing target is killed with a warning.
            if (target == null)
            {
                Debug.LogWarning("DOTween: a tween's target is null; the tween was killed\n" + System.Environment.StackTrace);
                t.killed = true;
            }
            else if (duration <= 0)
            {
                t.Advance(0);
                t.appliedAtOnce = true;
            }
            return t;
        }

        internal static float Lerp(float a, float b, float p, bool snapping = false)
        {
            float v = p <= 0 ? a : p >= 1 ? b : a + (b - a) * p;
            return snapping ? (float)Math.Round(v) : v;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored and every tween runs linearly, unlike DOTween, whose default ease is
        /// OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
                t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                if (delay > 0)
                    t.Detach();
                t.delay = delay;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null)
            {
                s.lastStart = s.length;
                s.Add(t, s.length);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null)
                s.Add(t, s.lastStart);
            return s;
        }

        /// <summary>
        /// This only lengthens the sequence and leaves lastStart as it was, so a following Join
        /// lines up with the tween appended before the interval. DOTween instead joins at the
        /// interval's position.
        /// </summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null)
                s.length += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete && t.loops >= 0)
            {
                t.Advance(t.Total);
                DOTween.Finish(t);
            }
            t.killed = true;
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null)
                t.paused = !t.paused;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Make(target, duration, () => from = target.color.a, p =>
            {
                Color c = target.color;
                c.a = DOTween.Lerp(from, endValue, p);
                target.color = c;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return DOTween.Make(target, duration, () => from = target.color, p => target.color = new Color(
                DOTween.Lerp(from.r, endValue.r, p), DOTween.Lerp(from.g, endValue.g, p),
                DOTween.Lerp(from.b, endValue.b, p), DOTween.Lerp(from.a, endValue.a, p)));
        }

        /// <summary>
        /// The rich-text and scramble arguments are ignored here, unlike DOTween, which uses them.
        /// </summary>
        public static Tweener DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string from = "";
            string to = endValue ?? "";
            return DOTween.Make(target, duration, () => from = target.text, p => target.text = p <= 0 ? from
                : to.Substring(0, Math.Min(to.Length, (int)Math.Ceiling(p * to.Length))));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return DOTween.Make(target, duration, () => from = target.anchoredPosition, p => target.anchoredPosition = Lerp(from, endValue, p, snapping));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Make(target, duration, () => from = target.anchoredPosition.y, p =>
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, DOTween.Lerp(from, endValue, p, snapping)));
        }

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return DOTween.Make(target, duration, () => from = target.anchorMin, p => target.anchorMin = Lerp(from, endValue, p, snapping));
        }

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return DOTween.Make(target, duration, () => from = target.anchorMax, p => target.anchorMax = Lerp(from, endValue, p, snapping));
        }

        static Vector2 Lerp(Vector2 a, Vector2 b, float p, bool snapping)
        {
            return new Vector2(DOTween.Lerp(a.x, b.x, p, snapping), DOTween.Lerp(a.y, b.y, p, snapping));
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(DOTween.Lerp(a.x, b.x, p), DOTween.Lerp(a.y, b.y, p), DOTween.Lerp(a.z, b.z, p));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Make(target, duration, () => from = target.localPosition.y, p =>
            {
                Vector3 v = target.localPosition;
                v.y = DOTween.Lerp(from, endValue, p, snapping);
                target.localPosition = v;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Make(target, duration, () => from = target.position.y, p =>
            {
                Vector3 v = target.position;
                v.y = DOTween.Lerp(from, endValue, p, snapping);
                target.position = v;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return DOTween.Make(target, duration, () => from = target.localScale, p => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), p));
        }

        /// <summary>
        /// The rotate mode is ignored, and each Euler component moves straight from its start to
        /// its end value. For example, 350 to 10 turns 340 degrees backwards, rather than the
        /// 20-degree short way that DOTween's Fast mode takes.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default(Vector3);
            return DOTween.Make(target, duration, () => from = target.eulerAngles, p => target.eulerAngles = Lerp(from, endValue, p));
        }

        // Kills the running stand-alone tweens whose target is this component.
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.active.ToArray())
            {
                if (!t.killed && t.owner == null && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }
    }
}
