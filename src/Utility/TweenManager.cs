using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Utility
{
    public static class TweenManager
    {
        /// <summary>
        /// The part of a tween of the given full duration that is left, by the distance still to go.
        /// </summary>
        public static float GetTweenDuration(float duration, Vector3 start, Vector3 target, Vector3 current)
        {
            var fullDistance = Vector3.Distance(start, target);
            return fullDistance > 0 ? duration * Vector3.Distance(current, target) / fullDistance : 0;
        }

        public static void ClearTweens(Component target)
        {
            target.DOKill();
        }
    }
}
