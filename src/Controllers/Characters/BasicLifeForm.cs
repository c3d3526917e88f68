/*
 * Drives a creature in the world. Init gathers its components, binds its navigation agent to the
 * habitat's zone and creates the behaviour object; after that, each frame runs the behaviour's
 * current state once the habitat is initialized. Hits arrive through the IHitable members and are
 * handed to the behaviour. SetDeadReward turns the body's collider object into a lootable box and
 * publishes a death event, and UpdateAchievements credits the player according to the creature
 * type.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.ZoneSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Tools;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.Characters
{
    public class BasicLifeForm : BaseWorldObject, IHitable
    {
        // Main properties
        public int Id;
        public string Name;
        public AnimalType Type;
        public float Health;
        public float MaxHealth;

        // Behaviour
        public BasicLifeFormBehavior Behaviour;

        // Sounds
        public AudioSource EntityAudioSource;
        public string DeadSound;

        // Animation
        public Animator Animator;
        public float WaitAnimationTime;

        // Target
        public PlayerViewController Player;
        public float SqrDistanceToPlayer;
        public float AutoAimYOffset;

        // Habitat
        public AnimalsSpawnZone Habitat;

        // Agent
        public NavigationAgent NavigationAgent;

        // Transform
        public Transform CachedTransform;

        // Fov
        public FieldOfView Fov;

        // Internal properties
        public float CurrentWorry;
        public float ReactionLevelWorry;
        public float MaxWorry;
        public float WalkSpeed;
        public float RunSpeed;

        /// <summary>
        /// Rolled entry by entry in SetDeadReward, so it must hold a list by the time that method
        /// runs.
        /// </summary>
        public List<ItemRewardModel> DeadReward { get; set; }

        /// <summary>
        /// Trigger names that SetAnimationState clears before it sets a new trigger; Init fills in
        /// the four base states.
        /// </summary>
        public List<string> AnimationStates { get; protected set; }

        private ImTarget _target;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            Animator = GetComponent<Animator>();
            Fov = GetComponent<FieldOfView>();
            if (Fov != null)
                Fov.Init(gameManager);

            AnimationStates = new List<string>
            {
                "Idle",
                "Walk",
                "Run",
                "Death"
            };

            CachedTransform = transform;

            Player = GameManager.LevelManager.Player;

            NavigationAgent = gameObject.GetComponent<NavigationAgent>();
            // Habitat must be assigned before Init, because the agent is bound to its ZoneApi
            // here.
            NavigationAgent.Initialize(Habitat.ZoneApi, CachedTransform);

            // Starts at 1000 squared units and keeps that value until UpdateSqrDistanceToPlayer
            // first runs while the zone tracks the player.
            SqrDistanceToPlayer = 1000;
            CurrentWorry = 0;
            // Every Init restores full health from MaxHealth.
            Health = MaxHealth;

            EntityAudioSource = GetComponent<AudioSource>();

            Behaviour = new BasicLifeFormBehavior(this);

            _target = GetComponentInChildren<ImTarget>();
            if (_target != null)
            {
                _target.TargetType = TargetType.Enemy;
                _target.Init(gameManager);
            }
        }

        private void Update()
        {
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
            // Until the habitat reports that it is initialized, the creature does nothing each
            // frame.
            if (Habitat.Initialized)
            {
                Behaviour.CurrentState.Update();
            }
        }

        public virtual void UpdateSqrDistanceToPlayer()
        {
            // Outside TrackPlayer the last value is kept. The squared distance avoids a square
            // root: two points 10 units apart read as 100.
            if (Habitat.ZoneApi.State == ZoneApi.NavZoneApiState.TrackPlayer)
                SqrDistanceToPlayer = (CachedTransform.position - Player.CachedTransform.position).sqrMagnitude;
        }

        public void SetAnimationState(string animState)
        {
            // Clearing every known trigger first keeps a trigger that was set earlier but not yet
            // consumed from firing after the new one.
            foreach (var stateName in AnimationStates)
            {
                Animator.ResetTrigger(stateName);
            }

            Animator.SetTrigger(animState);
        }

        public void PlaySound(string soundName)
        {
            // A creature without an AudioSource plays no sounds.
            if (EntityAudioSource != null)
                GameManager.SoundManager.PlayWorldObjectSound(soundName, EntityAudioSource);
        }

        public void SetDeadReward(Collider colliderObj, bool unmoveable = true)
        {
            // The loot box lives on the collider's GameObject and is capped at 8 slots.
            var inventoryBox = colliderObj.gameObject.AddComponent<InventoryBox>();
            inventoryBox.MaxSlots = 8;
            inventoryBox.InitialItems = new Dictionary<string, int>();
            foreach (var item in DeadReward)
            {
                // The int overload yields 0 to 99, so a Chance of 30 passes for 30 of the 100
                // values. If two entries share an ItemName and both pass, the later amount
                // overwrites the earlier one.
                if (Random.Range(0, 100) < item.Chance)
                {
                    inventoryBox.InitialItems[item.ItemName] = Random.Range(item.Amount.Min, item.Amount.Max);
                }
            }
            inventoryBox.Name = Name;
            inventoryBox.Init(Player.GameManager);
            inventoryBox.Undestroyable = true;
            inventoryBox.Unmoveable = unmoveable;
            // Published only after the box is fully set up.
            EventBus.Instance.Publish(Topic.OnLifeFormDeath, new LifeFormDeathMessage{BasicLifeform = this});
        }

        public void DestroyLife()
        {
        }

        public void UpdateAchievements()
        {
            var socialManager = Player.GameManager.DataManager.SocialManager;

            var ratings = Player.PlayerStatsController.Ratings;

            // Each type adds a fixed rating: 4 for 熊, 狼 and 僵尸 along with a ProfessionalHunter
            // increment, 3 for 公猪 and 狐狸 along with a Hunter unlock, 2 for 鹿 and 1 for 兔子. Any
            // other value throws.
            switch (Type)
            {
                case AnimalType.熊:
                    socialManager.AchievementsController.Increment(AchievementType.ProfessionalHunter);
                    ratings.PlayerHunted += 4;
                    break;
                case AnimalType.公猪:
                    socialManager.AchievementsController.Unlock(AchievementType.Hunter);
                    ratings.PlayerHunted += 3;
                    break;
                case AnimalType.鹿:
                    socialManager.AchievementsController.Increment(AchievementType.BeginnerHunter);
                    ratings.PlayerHunted += 2;
                    break;
                case AnimalType.兔子:
                    socialManager.AchievementsController.Increment(AchievementType.RabbitLover);
                    ratings.PlayerHunted += 1;
                    break;
                case AnimalType.狼:
                    socialManager.AchievementsController.Increment(AchievementType.ProfessionalHunter);
                    ratings.PlayerHunted += 4;
                    break;
                case AnimalType.狐狸:
                    socialManager.AchievementsController.Unlock(AchievementType.Hunter);
                    ratings.PlayerHunted += 3;
                    break;
                case AnimalType.僵尸:
                    socialManager.AchievementsController.Increment(AchievementType.ProfessionalHunter);
                    ratings.PlayerHunted += 4;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region IHitable

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage and its effects are handled by the behaviour, not here.
            Behaviour.OnHit(item, damageCoeff);
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        public void SetMaxHp(float newHp)
        {
            // Only the cap changes; the current Health is left as it is.
            MaxHealth = newHp;
        }

        public float GetMaxHp()
        {
            return MaxHealth;
        }

        public float GetHp()
        {
            return Health;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void DestroyObject()
        {
            // Destroy(this) removes only this component; the GameObject remains.
            Destroy(this);
        }

        #endregion
    }
}
