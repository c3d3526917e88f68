/*
 * Lets an object be used unless Locked is set. Use then runs StartAction, which does nothing here,
 * returns true, and ignores the player argument; when locked it returns false. MainGameObject
 * points at the object's own GameObject from Awake on, and IsUsing always reports true.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Controllers.World
{
    public class UsableObject : MonoBehaviour, IBaseInteractive
    {
        public bool OneTimeUse { get; set; }
        public bool Locked = false;
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        void Awake()
        {
            MainGameObject = gameObject;
        }
        public bool Use(PlayerViewController pvc = null)
        {
            if (!Locked)
            {
                StartAction();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsUsing()
        {
            return true;
        }

        private void StartAction()
        {
        }
    }
}
