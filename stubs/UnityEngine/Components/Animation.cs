// Stand-in for UnityEngine (the Unity engine): Animation, Animator.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play always returns true, and isPlaying stays true until Stop because nothing is ever
        /// played out, whereas Unity returns false when there is no clip to play.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation) => Play();

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        private readonly List<string> _triggers = new List<string>();

        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name))
            {
                _triggers.Add(name);
            }
        }

        public void ResetTrigger(string name)
        {
            _triggers.Remove(name);
        }
    }
}
