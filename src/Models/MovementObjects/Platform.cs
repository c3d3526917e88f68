/*
 * A platform that moves while activated and stops when deactivated, through the MovingObject it
 * requires.
 */
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    [RequireComponent(typeof(MovingObject))]
    public class Platform : BaseActivatedObject
    {
        private MovingObject _movingObject;
        
        protected override void OnActivate()
        {
            if (ActivatedState)
            {
                _movingObject.StartMoving();
            }
            else
            {
                _movingObject.StopMoving();
            }
        }

        /// <summary>
        /// Caches the required MovingObject that OnActivate uses.
        /// </summary>
        protected override void OnInit()
        {
            _movingObject = GetComponent<MovingObject>();
            
        }
    }
}
