// Replacement for DOTween (DG.Tweening), which no registry here serves: a small tween engine of its own with only the
// members that these scripts call. A runner MonoBehaviour that it creates moves the tweens each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>OutQuad is the default.</summary>
    public enum Ease { OutQuad, InOutQuad, InQuart, OutCubic, InQuint }

    public enum LoopType { Yoyo }

    /// <summary>
    /// After its delay, takes the value it finds at its start to the end value along its ease; each yoyo loop runs the
    /// other way. OnComplete is called once, when the last loop ends. A tween whose target is destroyed is killed.
    /// </summary>
    public class Tween
    {
        internal readonly UnityEngine.Object target;
        internal bool killed, paused;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        Ease ease = Ease.OutQuad;
        float delay, elapsed;
        int loops = 1;
        Action onComplete;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal void Update(float deltaTime)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            if (apply == null) apply = begin();
            float time = elapsed - delay;
            int loop = duration > 0 ? (int)(time / duration) : loops;
            if (loop >= loops)
            {
                apply(loops % 2 == 0 ? 0 : 1);
                killed = true;
                onComplete?.Invoke();
                return;
            }
            float eased = Eased((time - loop * duration) / duration);
            apply(loop % 2 == 0 ? eased : 1 - eased);
        }

        float Eased(float x)
        {
            switch (ease)
            {
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                case Ease.InQuart: return x * x * x * x;
                case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
                case Ease.InQuint: return x * x * x * x * x;
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
            }
            tweens.Add(tween);
        }

        /// <summary>Tweens started or killed by a callback are safe: a new tween first moves in the next frame.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.killed && !tween.paused) tween.Update(deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Each(Component target, Action<Tween> action)
        {
            foreach (var tween in tweens)
                if (tween.target == target) action(tween);
        }

        class Runner : MonoBehaviour
        {
            void Update() { DOTween.Update(Time.deltaTime); }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMoveX(this Transform t, float to, float duration)
        {
            return new Tween(t, duration, () => { var from = t.localPosition.x; return f => t.localPosition = new Vector3(from + (to - from) * f, t.localPosition.y, t.localPosition.z); });
        }

        public static Tween DOLocalMoveY(this Transform t, float to, float duration)
        {
            return new Tween(t, duration, () => { var from = t.localPosition.y; return f => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * f, t.localPosition.z); });
        }

        public static Tween DOLocalMove(this Transform t, Vector3 to, float duration)
        {
            return new Tween(t, duration, () => { var from = t.localPosition; return f => t.localPosition = from + (to - from) * f; });
        }

        public static Tween DOScale(this Transform t, Vector3 to, float duration)
        {
            return new Tween(t, duration, () => { var from = t.localScale; return f => t.localScale = from + (to - from) * f; });
        }

        public static Tween DOColor(this Image image, Color to, float duration)
        {
            return new Tween(image, duration, () => { var from = image.color; return f => image.color = Lerp(from, to, f); });
        }

        public static Tween DOColor(this Text text, Color to, float duration)
        {
            return new Tween(text, duration, () => { var from = text.color; return f => text.color = Lerp(from, to, f); });
        }

        public static Tween DOFade(this CanvasGroup group, float to, float duration)
        {
            return new Tween(group, duration, () => { var from = group.alpha; return f => group.alpha = from + (to - from) * f; });
        }

        static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        /// <summary>Kills the target's tweens where they are; none of their callbacks is called.</summary>
        public static void DOKill(this Component target) { DOTween.Each(target, t => t.killed = true); }
        public static void DOPause(this Component target) { DOTween.Each(target, t => t.paused = true); }
        public static void DOPlay(this Component target) { DOTween.Each(target, t => t.paused = false); }
    }
}
