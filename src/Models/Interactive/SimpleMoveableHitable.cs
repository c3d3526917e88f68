/*
 * Extends the carryable object with hit points. Init sets the maximum and current HP from
 * StrengthPoints. Each Hit subtracts damage, and once HP drops below zero the object asks the
 * world objects creator to remove it. Use only reports success, IsUsing always reports false, and
 * Init marks the object as one-time use.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveableHitable : SimpleMoveable, IHitable, IInitializable, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }
        public float StrengthPoints;
        public int GlobalId { get; set; }

        protected float _maxHp;
        protected float _hp;

        public bool OneTimeUse { get; set; }

        protected GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            // Runs the carry setup first so the Rigidbody is cached for Grab and Place.
            base.Init(gameManager);
            _gameManager = gameManager;

            SetMaxHp(StrengthPoints);
            OneTimeUse = true;
            MainGameObject = gameObject;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Only HP strictly below zero destroys the object. For example, 10 HP hit for 5 with
            // coefficient 2 ends at exactly 0, so the object survives until the next hit.
            _hp -= (item.DamagePoints * damageCoeff);
            if (_hp < 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        public void SetMaxHp(float newHp)
        {
            _maxHp = newHp;
            // Setting a new maximum also refills current HP to it.
            _hp = _maxHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
