// Stand-in for DOTween (Demigiant tweening library): TweenerCore, a tween of one value through a getter and a setter.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        private readonly T2 _endValue;
        private readonly Func<T1, T2, float, T1> _lerp;
        private T1 _startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp, object target)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _lerp = lerp;
            _target = target;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void Render(float time)
        {
            _setter(_lerp(_startValue, _endValue, Eased(_duration > 0f ? time / _duration : 1f)));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs hold no fields here and TweenerCore never reads them, unlike DOTween,
    /// where they carry settings such as snapping or axis constraints.
    /// </summary>
    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct VectorOptions
    {
    }
}
