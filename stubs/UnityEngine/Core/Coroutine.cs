// Stand-in for UnityEngine (the Unity engine): YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float _until;

        public WaitForSeconds(float seconds)
        {
            // The deadline is fixed when the object is made, so an instance yielded again after
            // that time doesn't wait; Unity starts timing each time the instance is yielded.
            _until = Time.time + seconds;
        }

        internal override bool KeepWaiting => Time.time < _until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitFor;
        private int _waitFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal override bool KeepWaiting => !_done;

        internal bool WaitsForEndOfFrame => _waitFor is WaitForEndOfFrame;

        internal bool Ready(bool endOfFrame)
        {
            if (_done || endOfFrame != WaitsForEndOfFrame)
            {
                return false;
            }
            if (_owner == null || !_owner.gameObject.activeInHierarchy)
            {
                Stop();
                return false;
            }
            if (endOfFrame)
            {
                return true;
            }
            return Time.frameCount > _waitFrame && !(_waitFor is YieldInstruction y && y.KeepWaiting);
        }

        internal void Stop()
        {
            _done = true;
            _stack.Clear();
        }

        internal void Advance()
        {
            while (!_done)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        _done = true;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitFor = top.Current;
                _waitFrame = Time.frameCount;
                return;
            }
        }
    }
}
