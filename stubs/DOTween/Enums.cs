// Stand-in for DOTween (Demigiant tweening library): enums and the callback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum AxisConstraint
    {
        None,
        X,
        Y,
        Z
    }

    public enum RotateMode
    {
        Fast
    }
}
