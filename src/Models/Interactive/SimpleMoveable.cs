/*
 * Lets a rigidbody object be picked up and set down by the player. Grab parents it to the player's
 * carry point at zero local offset and makes it kinematic. Place returns it to its previous parent
 * and restores physics. Init must run first to cache the Rigidbody that both methods use.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveable : MonoBehaviour, IInitializable, IMoveable
    {
        private Transform _oldParentTransform;
        private Rigidbody _rigidbody;

        public void Init(GameManager gameManager)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        public bool Grab(PlayerViewController player)
        {
            // A second Grab before Place would overwrite this with the carry point.
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            _rigidbody.isKinematic = true;
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            _rigidbody.isKinematic = false;
            return true;
        }
    }
}
