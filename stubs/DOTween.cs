// Stand-in for the DOTween plug-in: tweens and sequences that interpolate every frame (eases, loops,
// unscaled update, OnComplete, Kill, IsPlaying) and the shortcuts the game calls. Written for this
// project from its callers; not the plug-in maker's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InExpo,
        InQuint,
        OutQuint,
        OutQuad
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float _duration;
        internal float _elapsed;
        internal int _loops = 1;
        internal int _loopsDone;
        internal Ease _ease = Ease.OutQuad;
        internal bool _unscaled;
        internal bool _started;
        internal bool _killed;
        internal bool _inSequence;

        /// <summary>Sets the tweened values for a progress of 0 to 1 through one loop.</summary>
        internal abstract void Evaluate(float progress);

        internal virtual void Startup() { }

        internal virtual void Rewind() { }

        internal void Goto(float time)
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }

            Evaluate(_duration <= 0 ? 1 : Math.Min(time / _duration, 1));
        }

        /// <summary>Moves the tween on by dt; true once its last loop is done.</summary>
        internal bool Advance(float dt)
        {
            _elapsed += dt;
            while (_duration > 0 && _elapsed >= _duration && (_loops < 0 || _loopsDone + 1 < _loops))
            {
                _elapsed -= _duration;
                _loopsDone++;
                Goto(_duration);
                Rewind();
            }

            Goto(_elapsed);
            return _loops >= 0 && _elapsed >= _duration;
        }

        internal static float Eased(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InExpo:
                    return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    return 1 - (float)Math.Pow(1 - t, 5);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            _duration = duration;
            _begin = begin;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            _apply = _begin();
        }

        internal override void Evaluate(float progress)
        {
            _apply(Eased(_ease, progress));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(Tween tween, float start)> _children = new List<(Tween, float)>();
        private float _lastStart;

        internal Sequence()
        {
            _ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal void Insert(Tween tween, float start)
        {
            tween._inSequence = true;
            _children.Add((tween, start));
            _lastStart = start;
            _duration = Math.Max(_duration, start + tween._duration);
        }

        internal float End => _duration;
        internal float LastStart => _lastStart;

        internal override void Evaluate(float progress)
        {
            float time = progress * _duration;
            foreach (var (tween, start) in _children)
            {
                if (time >= start && !tween._killed)
                {
                    tween.Goto(time - start);
                }
            }
        }

        /// <summary>A new loop puts every started child back at its start, last added first.</summary>
        internal override void Rewind()
        {
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (_children[i].tween._started)
                {
                    _children[i].tween.Goto(0);
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Updaters.Add(Update);
            EngineHost.Resets.Add(_tweens.Clear);
        }

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        private static void Update(float unscaledDeltaTime)
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (tween._killed || tween._inSequence)
                {
                    _tweens.Remove(tween);
                    continue;
                }

                try
                {
                    if (tween.Advance(tween._unscaled ? unscaledDeltaTime : unscaledDeltaTime * Time.timeScale))
                    {
                        tween._killed = true;
                        _tweens.Remove(tween);
                        tween.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    // A failing tween is logged and dropped; the others go on.
                    tween._killed = true;
                    _tweens.Remove(tween);
                    Debug.LogException(e);
                }
            }
        }

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(duration, () => p => setter(startValue + (endValue - startValue) * p));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t._unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(t, s.End);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(t, s.LastStart);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t._killed)
            {
                return;
            }

            t._killed = true;
            if (complete)
            {
                t.Goto(t._duration);
                t.onComplete?.Invoke();
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t._killed;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>A tween from the value read when it starts to the end value; a float travels as x.</summary>
        private static Tweener Between(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                var from = get();
                return p => set(Vector3.LerpUnclamped(from, endValue, p));
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Between(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Between(() => new Vector3(target.position.y, 0),
                v => target.position = new Vector3(target.position.x, v.x, target.position.z),
                new Vector3(endValue, 0), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Between(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return Between(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Between(() => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Between(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Between(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Between(() => new Vector3(target.color.a, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x),
                new Vector3(endValue, 0), duration);
        }
    }
}
