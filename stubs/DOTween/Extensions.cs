// Stand-in for DOTween (Demigiant tweening library): the shortcut, settings and control extension methods.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (var tween in DOTween.Running.ToArray())
            {
                if (tween._active && ReferenceEquals(tween._target, target))
                {
                    tween.Stop(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// snapping is ignored here, whereas DOTween rounds each value to an integer when it is
        /// true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.position, v => target.position = v,
                endValue, duration, (s, e, t) => s + (e - s) * t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, v => target.localPosition = v,
                new Vector3(0f, endValue, 0f), duration, (s, e, t) =>
                {
                    float y = s.y + (e.y - s.y) * t;
                    return new Vector3(s.x, snapping ? (float)Math.Round(y) : y, s.z);
                }, target);
        }

        /// <summary>
        /// mode is ignored here: Slerp always takes the shortest path, so values such as
        /// FastBeyond360 act like Fast, unlike in DOTween.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.localRotation, q => target.localRotation = q,
                endValue, duration, (s, e, t) => Quaternion.Slerp(s, Quaternion.Euler(e), t), target);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Quaternion? end = null;
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.rotation, q => target.rotation = q,
                towards, duration, (s, e, t) =>
                {
                    if (end == null)
                    {
                        var look = Quaternion.LookRotation(e - target.position, up ?? Vector3.up).eulerAngles;
                        var angles = s.eulerAngles;
                        int axis = (int)axisConstraint - 1;
                        if (axis >= 0)
                        {
                            angles[axis] = look[axis];
                            look = angles;
                        }
                        end = Quaternion.Euler(look);
                    }
                    return Quaternion.Slerp(s, end.Value, t);
                }, target);
        }

        /// <summary>
        /// Here vibrato sets the number of half-oscillations and elasticity is ignored; in DOTween,
        /// elasticity controls how far the punch swings back past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v,
                punch, duration, (s, e, t) => s + e * ((float)Math.Sin(t * Math.PI * vibrato) * (1f - t)), target);
            tween._ease = Ease.Linear;
            return tween;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v,
                endValue, duration, (s, e, t) => s + (e - s) * t, target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s._duration, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Insert(s._duration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s._duration += interval;
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastStart, t, null);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onKill = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t._delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween
        {
            t._id = stringId;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t._loops = loops;
            t._loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        private sealed class Completion : YieldInstruction
        {
            private readonly Tween _tween;

            public Completion(Tween tween)
            {
                _tween = tween;
            }

            internal override bool KeepWaiting
            {
                get { return _tween._active; }
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Stop(complete);
        }

        /// <summary>
        /// Does nothing here; in DOTween, Play starts or resumes a paused tween.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new Completion(t);
        }
    }
}
