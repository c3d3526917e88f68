/*
 * A placeable bed. Using it opens the sleep dialog, hits wear down its strength until it is
 * removed from the world, and the player can carry it by parenting it to the carry point. Init
 * must run before Use or any hit that destroys it, because both go through the game manager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive {
    public class BedInteractive : MonoBehaviour, IHitable, IInitializable, IBaseInteractive, IMoveable {
        private GameManager _gameManager;
        private Transform _oldParentTransform;
        private bool _isUsing;
        private float _maxHp;
        private bool _isInitialized;
        /// <summary>
        /// This is the current durability; Init copies its value at that moment as the maximum, so
        /// it must be set before Init.
        /// </summary>
        public float StrengthPoints = 250f;

        public BedInteractive() {
        }

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _maxHp = StrengthPoints;
            _isInitialized = true;
        }

        public bool Use(PlayerViewController pvc = null) {
            // Only opens the dialog and always reports success; whatever happens while sleeping is
            // left to the dialog.
            _gameManager.DisplayManager.ShowDialogView("SleepInBedDialog");
            return true;
        }

        public bool IsUsing() {
            return _isUsing;
        }

        public void Hit(ItemBase item, float damageCoeff) {
            StrengthPoints -= item.DamagePoints;
            if (StrengthPoints <= 0)
                SelfDestroy();
        }

        public MaterialType GetMaterialType() {
            return MaterialType.Wood;
        }

        public float GetHp() {
            return StrengthPoints;
        }

        public bool NeedShowDamage() {
            return true;
        }

        public void SetMaxHp(float newHp) {
            StrengthPoints = newHp;
        }

        public float GetMaxHp() {
            return _maxHp;
        }

        public bool Grab(PlayerViewController player) {
            // Stays true while the bed is carried and is read by IsUsing; Place clears it.
            _isUsing = true;
            // The original parent is saved so Place can restore it. If Place is called without a
            // Grab, the field is still null and the bed ends up at the scene root.
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Making the body kinematic stops physics from moving the bed away from the carry
            // point while it is parented there; Place turns physics back on.
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place() {
            _isUsing = false;
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }

        private void SelfDestroy() {
            // Removal is left to the world object creator, which receives this component.
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
