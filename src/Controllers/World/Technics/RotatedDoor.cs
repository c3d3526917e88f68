/*
 * A toggling door: each Use alternates between playing the "Door_Open" and "Door_Close" clips on
 * the object's Animation, starting from closed.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class RotatedDoor : MonoBehaviour, IBaseInteractive
    {
        private Animation _animation;
        private bool _isOpened;

        #region IBaseInteractive implementation

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse
        {
            get; set;
        }
        #endregion

        private void Awake()
        {
            MainGameObject = gameObject;

            // Marks the door as one-time use as soon as it wakes.
            OneTimeUse = true; 
        }

        /// <summary>
        /// The Animation is fetched on the first call. _isOpened decides which clip plays next.
        /// Always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }

            if (!_isOpened)
            {
                _animation.Play("Door_Open");
                _isOpened = true;
            }
            else
            {
                _animation.Play("Door_Close");
                _isOpened = false;
            }
            return true;
        }

        /// <summary>
        /// The door never reports being in use.
        /// </summary>
        public bool IsUsing()
        {
            return false;
        }
    }
}
