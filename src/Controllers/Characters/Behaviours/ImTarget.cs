/*
 * Marks a scene object as something that can be targeted and damaged. Init caches its transform,
 * finds the IHitable on it or its children and registers it with the level's TargetManager, and
 * OnDestroy unregisters it; damage and liveness queries are forwarded to that IHitable.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    public class ImTarget : MonoBehaviour, IInitializable
    {
        public Transform CachedTransform { get; private set; }
        
        public TargetType TargetType;
        public float TargetYOffset;
        
        private IHitable _iHitable;
        private TargetManager _targetManager;
        
        public void Init(GameManager gameManager)
        {
            CachedTransform = transform;
            _iHitable = GetComponentInChildren<IHitable>();
            // A missing IHitable is only logged, so IsAlive then reports false.
            if (_iHitable == null)
            {
                Debug.LogError("Can't find IHitable on ImTarget object!");
            }
            _targetManager = gameManager.LevelManager.TargetManager;
            _targetManager.AddTarget(this);
        }

        public void MakeDamage(ItemBase itemBase, float attackPoints)
        {
            _iHitable.Hit(itemBase, attackPoints);
        }

        public bool IsAlive()
        {
            return _iHitable != null && _iHitable.GetHp() > 0;
        }

        public Vector3 GetTargetCenter()
        {
            Vector3 center = CachedTransform.position;
            // The aim point is the pivot raised by TargetYOffset; a pivot at y 1 with offset 0.5
            // gives y 1.5.
            center.y += TargetYOffset;
            return center;
        }
        
        private void OnDestroy()
        {
            // The manager is only set once Init has run, so an object destroyed before Init skips
            // removal.
            if (_targetManager != null)
            {
                _targetManager.RemoveTarget(this);
            }
        }
    }
}
