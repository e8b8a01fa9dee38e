// Stand-in for the DOTween tween engine (DG.Tweening, DG.Tweening.Core,
// DG.Tweening.Plugins.Options): tweens of Vector3 values and of transforms, sequences, relative
// tweens, loops and OnComplete, run each frame on the engine's scaled frame time.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Tweens a Vector3 from its value at start-up to the end value (one axis or all).</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal DOGetter<Vector3> getter;
        internal DOSetter<Vector3> setter;
        internal Vector3 endValue;
        internal int axis = -1;
        private Vector3 _start, _end;

        internal override void Startup()
        {
            _start = getter();
            _end = isRelative ? _start + endValue : endValue;
            if (axis >= 0)
            {
                var end = _start;
                end = Set(end, axis, Get(isRelative ? _start : Vector3.zero, axis) + Get(endValue, axis));
                _end = end;
            }
        }

        internal override void Apply(float fraction)
        {
            // DOTween's default ease is OutQuad.
            var eased = fraction * (2 - fraction);
            var value = Vector3.LerpUnclamped(_start, _end, eased);
            if (axis >= 0) value = Set(getter(), axis, Get(value, axis));
            setter(value);
        }

        private static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }

        private static Vector3 Set(Vector3 v, int i, float value)
        {
            if (i == 0) v.x = value;
            else if (i == 1) v.y = value;
            else v.z = value;
            return v;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative;
        internal TweenCallback onComplete;
        internal Object target;
        internal bool inSequence, started;
        internal float elapsed;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>Puts the tween at a time of its whole run, loops and yoyo included.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            var loop = duration > 0 ? (int)(time / duration) : 0;
            var inLoop = time - loop * duration;
            if (loops >= 0 && time >= FullDuration)
            {
                loop = loops - 1;
                inLoop = duration;
            }
            var fraction = duration > 0 ? inLoop / duration : 1f;
            // Incremental loops run here like Restart, each loop starting from the same start
            // value. In DOTween, each Incremental loop adds the change again on top of the last
            // end value.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1 - fraction;
            Apply(fraction);
        }

        internal abstract void Startup();

        internal abstract void Apply(float fraction);
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
        private float _lastEnd;

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(_lastEnd, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.inSequence = true;
            _items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            _lastEnd = atPosition;
            duration = System.Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Startup()
        {
        }

        /// <summary>Sequences run linearly: each child is set to its place on the timeline.</summary>
        internal override void Apply(float fraction)
        {
            var position = fraction * duration;
            foreach (var item in _items)
            {
                if (position >= item.Key) item.Value.Goto(position - item.Key);
                else if (item.Value.started) item.Value.Goto(0);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Engine.LateSteps += Step;
            Engine.Resetting += _tweens.Clear;
        }

        /// <summary>
        /// This stub ignores all three arguments. DOTween's Init applies them as the default
        /// recycling, safe mode and logging settings.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        /// <summary>
        /// Only Vector3 tweens exist in this stub; DOTween's To has overloads for many value types.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions> { getter = getter, setter = setter, endValue = endValue, duration = duration });
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        /// <summary>Advances every running tween; a finished one calls OnComplete and is dropped.</summary>
        private static void Step(float deltaTime)
        {
            foreach (var t in _tweens.ToList())
            {
                if (t.inSequence || (t.target is Object o && !o))
                {
                    _tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                t.Goto(System.Math.Min(t.elapsed, t.FullDuration));
                if (t.elapsed < t.FullDuration) continue;
                _tweens.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, endValue, duration, -1, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Move(target, new Vector3(endValue, 0, 0), duration, 0, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, new Vector3(0, endValue, 0), duration, 1, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, new Vector3(0, endValue, 0), duration, 1, true);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // This stub interpolates the Euler angles component by component. DOTween's DORotate
            // by default turns the shortest way.
            var t = DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            t.target = target;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.localScale, v => target.localScale = v, new Vector3(0, endValue, 0), duration);
            t.axis = 1;
            t.target = target;
            return t;
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform target, Vector3 endValue, float duration, int axis, bool local)
        {
            var t = local
                ? DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration)
                : DOTween.To(() => target.position, v => target.position = v, endValue, duration);
            t.axis = axis;
            t.target = target;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? t.FullDuration : t.duration;
        }
    }
}
