// Stand-in for DOTween (Demigiant tweening library): Tween, the timed animation that the frames advance.
using System;

namespace DG.Tweening
{
    public abstract class ABSSequentiable
    {
    }

    public abstract class Tween : ABSSequentiable
    {
        internal float _duration;
        internal float _delay;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal Ease _ease = Ease.OutQuad;
        internal string _id;
        internal object _target;
        internal TweenCallback _onComplete;
        internal TweenCallback _onKill;
        internal Sequence _parent;
        internal bool _active = true;
        internal float _elapsed;
        private bool _started;

        internal float FullDuration
        {
            get { return _duration * Math.Max(_loops, 1); }
        }

        internal virtual void Startup()
        {
        }

        // Shows the state at a time within one loop (0.._duration).
        internal abstract void Render(float time);

        internal void Goto(float total)
        {
            if (_target is UnityEngine.Object target && target == null)
            {
                Stop(false);
                return;
            }
            _elapsed = total;
            if (total < _delay)
            {
                return;
            }
            total -= _delay;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            bool done = _duration <= 0f || (_loops >= 0 && total >= FullDuration);
            int loop = done ? Math.Max(_loops, 1) - 1 : (int)(total / _duration);
            float time = done ? _duration : total - loop * _duration;
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = _duration - time;
            }
            Render(time);
            if (done)
            {
                Finish(true);
            }
        }

        internal void Stop(bool complete)
        {
            if (!_active)
            {
                return;
            }
            // Completing has no effect on a tween that loops forever: it is only killed.
            if (!complete || _loops < 0)
            {
                Finish(false);
            }
            else
            {
                Goto(_delay + FullDuration);
            }
        }

        internal void Restart()
        {
            _active = true;
            _started = false;
            _elapsed = 0f;
        }

        private void Finish(bool completed)
        {
            _active = false;
            if (completed && _onComplete != null)
            {
                _onComplete();
            }
            if (_onKill != null)
            {
                _onKill();
            }
        }

        /// <summary>
        /// Only OutQuad and OutBack are shaped here, and every other Ease falls back to linear,
        /// unlike DOTween, which computes each ease type it lists.
        /// </summary>
        internal float Eased(float t)
        {
            switch (_ease)
            {
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutBack:
                    return 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
                default:
                    return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}
