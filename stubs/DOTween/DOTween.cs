// Stand-in for DOTween (Demigiant tweening library): DOTween, which makes tweens and advances them on every frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Frames.Ticked += Tick;
            Frames.ResetDone += _tweens.Clear;
        }

        /// <summary>
        /// Only the Color overload of To exists here; DOTween also has overloads for float, int,
        /// Vector3 and other types.
        /// </summary>
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, Color.Lerp, null);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        internal static List<Tween> Running
        {
            get { return _tweens; }
        }

        private static void Tick()
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (tween._active)
                {
                    tween.Goto(tween._elapsed + Time.deltaTime);
                }
            }
            _tweens.RemoveAll(t => !t._active);
        }
    }
}
