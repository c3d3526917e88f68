// Stand-in for DOTween (Demigiant tweening library): Sequence, tweens and callbacks placed on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;
        private float _lastTime = -1f;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal void Insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween._parent = this;
                DOTween.Remove(tween);
                _duration = System.Math.Max(_duration, at + tween.FullDuration);
                _lastStart = at;
            }
            _items.Add(new Item { At = at, Tween = tween, Callback = callback });
        }

        internal float LastStart
        {
            get { return _lastStart; }
        }

        internal override void Render(float time)
        {
            if (time < _lastTime)
            {
                foreach (var item in _items)
                {
                    item.Done = false;
                    item.Tween?.Restart();
                }
            }
            _lastTime = time;
            foreach (var item in _items)
            {
                if (item.Done || time < item.At)
                {
                    continue;
                }
                if (item.Tween == null)
                {
                    item.Done = true;
                    item.Callback?.Invoke();
                    continue;
                }
                // Past its end on the timeline (the sum the callbacks after it are placed at) the
                // tween completes, whatever rounding time - At gives.
                item.Tween.Goto(time >= item.At + item.Tween.FullDuration ? item.Tween.FullDuration : time - item.At);
                item.Done = !item.Tween._active;
            }
        }
    }
}
