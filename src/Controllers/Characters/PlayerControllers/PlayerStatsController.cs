/*
 * Owns the player's survival stats Health, Hunger, Thirst, Infection and O2Level, read from the
 * "main_stats" section of the PlayerStats reference JSON, together with skills, ratings, blueprint
 * data and session counters. PlayerViewController asks IsPlayerActive each frame and calls
 * UpdateMainPlayerStats only when it returns true. That update ticks the stats, drains or refills
 * oxygen, turns empty hunger, thirst or oxygen into health loss, and otherwise regenerates health.
 * Both MakeDamage and the stat drains end in ProcessDeath, which sets IsDead and locks movement,
 * after which IsPlayerActive stays false. Sleep follows Infection: at 100 or more the player falls
 * asleep and is locked, and wakes once it drops below 95.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.CharacterModelData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerStatsController
    {
        private GameManager _gameManager;
        private PlayerViewController _player;
        public PlayerSkillsController Skills;
        public PlayerRatingsRuntimeController Ratings;

        /// <summary>
        /// Keyed by JSON name; the five named fields refer to the same objects, and all five names
        /// must be present or InitializeStats throws.
        /// </summary>
        public Dictionary<string, PlayerStatChanging> Stats;

        public PlayerStatChanging Health;
        public PlayerStatChanging Hunger;
        public PlayerStatChanging Thirst;
        public PlayerStatChanging Infection;
        public PlayerStatChanging O2Level;


        public CharacterBlueprintsData BlueprintsData { get; protected set; }

        public DateTime StartGameTime { get; set; }
        public TimeSpan TimeDiffSinceLastLogin { get; set; }
        public int TotalSecondsPlayed { get; set; }
        public int LastAirDropDay { get; set; }
        public int TotalInGameDays { get; set; }

        public bool IsUnderWater { get; set; }
        public bool IsDead { get; set; }
        /// <summary>
        /// Changed only by CheckIfFellAsleep and CheckSleepCondition.
        /// </summary>
        public bool IsSleeping { get; private set; }

        public PlayerStatsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;

            Skills = new PlayerSkillsController(_gameManager);
            Ratings = new PlayerRatingsRuntimeController();
            BlueprintsData = new CharacterBlueprintsData();

            InitializeStats();
        }

        private void InitializeStats()
        {
            Stats = new Dictionary<string, PlayerStatChanging>();
            JSONObject tmpJsonObject = new JSONObject(_player.GameManager.ReferencesManager.References["PlayerStats"]);
            Dictionary<string, JSONObject> statsData = MyJsonHelper.ConvertToDictStringObject(tmpJsonObject["main_stats"]);

            foreach (var stat in statsData)
            {
                Stats[stat.Key] = new PlayerStatChanging();
                Stats[stat.Key].Initialize(stat.Value);
            }

            Health = Stats["Health"];
            Hunger = Stats["Hunger"];
            Thirst = Stats["Thirst"];
            Infection = Stats["Infection"];
            O2Level = Stats["O2Level"];
        }

        /// <summary>
        /// Each effect of the consumable goes to its stat, with EnergyEffect applied to the
        /// Infection stat. Only healing items raise Medical: a HealthEffect of 20 adds 1 point.
        /// </summary>
        public void ItemUsed(ItemConsumable item)
        {
            Stats["Hunger"].UpdateStat(item.HungerEffect);
            Stats["Thirst"].UpdateStat(item.ThirstEffect);
            Stats["Health"].UpdateStat(item.HealthEffect);
            Stats["Infection"].UpdateStat(item.EnergyEffect);
            

            if (item.HealthEffect > 0)
            {
                Skills.UpgradableStats["Medical"].AddPoints(item.HealthEffect*0.05f);
            }
        }

        /// <summary>
        /// Order matters: the timed ticks and oxygen run first, then the drains, then the death
        /// check, and regeneration runs last only if the player survived.
        /// </summary>
        public void UpdateMainPlayerStats(float deltaTime)
        {
            Infection.UpdateOnTime(deltaTime);
            Hunger.UpdateOnTime(deltaTime);
            Thirst.UpdateOnTime(deltaTime);

            // Underwater, oxygen falls by 4 per second, so 100 lasts 25 s; above water it refills
            // at 8 per second. Values can overshoot 0 or 100 by one step and are snapped back on
            // the next update.
            if (_player.PlayerStatsController.IsUnderWater)
            {
                if (O2Level.CurrentValue>0)
                    O2Level.CurrentValue -= deltaTime*4f;
                else
                    O2Level.CurrentValue = 0;
            }
            else
            {
                if (O2Level.CurrentValue < 100)
                    O2Level.CurrentValue += deltaTime * 8f;
                else
                    O2Level.CurrentValue = 100;
            }
                

            bool damagePlayerShouldBeDisplayed = false;
            
            // Health drain per minute, as a share of max health: empty hunger takes 10 %, empty
            // thirst 5 %, and no oxygen 400 %, which empties full health in 15 s.
            if (Hunger.CurrentValue <= 0)
            {
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 0.1f / 60));
                damagePlayerShouldBeDisplayed = true;
            }

            if (Thirst.CurrentValue <= 0)
            {
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 0.05f / 60));
                damagePlayerShouldBeDisplayed = true;
            }

            if (O2Level.CurrentValue <= 0)
            {
                Stats["Health"].UpdateStat(-(deltaTime * Health.MaxValue * 4f / 60));
                damagePlayerShouldBeDisplayed = true;
            }

            if (Health.CurrentValue <= 0)
            {
                ProcessDeath();
                return;
            }

            // Regeneration runs only in a frame with no drain, while health is under 50 and the
            // player is alive, and only up to a skill-based cap. For example, Strength and Medical
            // progress of 0.5 each give a cap of 0.5 * 10 + 0.5 * 40 = 25 and a rate of 2 + 8 *
            // 0.5 = 6 per second.
            if (!damagePlayerShouldBeDisplayed && Health.CurrentValue <50 && ! _player.PlayerStatsController.IsDead)
            {
                float maxHealthNow = Skills.Strength.GetProgressToMax() * 10 + Skills.Medical.GetProgressToMax()*40;
                if(Health.CurrentValue< maxHealthNow)
                    Stats["Health"].UpdateStat(deltaTime*(2+8*Skills.Medical.GetProgressToMax()));
            }
        }

        /// <summary>
        /// Adds offline time to Infection at a per-second rate, and the bed rate replaces the
        /// normal one: 600 s at 0.1 adds 60.
        /// </summary>
        public void RefreshPlayerEnergy(TimeSpan timeSinceLastLogout, bool onBed)
        {
            PlayerCommonParameters commonParams = _gameManager.DataManager.CommonParameters;
            float speed = commonParams.EnergyRecoverySpeed;
            if (onBed)
                speed = commonParams.EnergyRecoverySpeedOnBed;
            Infection.UpdateStat((float)timeSinceLastLogout.TotalSeconds * speed);
        }

        /// <summary>
        /// Returns true while the player stays asleep, which is as long as Infection is at 95 or
        /// more. On waking it restores the previous screen mode, unlocks movement and returns
        /// false, so IsPlayerActive goes on to the fall-asleep check in the same call.
        /// </summary>
        public bool CheckSleepCondition()
        {
            if (IsSleeping)
            {
                if (Infection.CurrentValue < 95f)
                {
                    IsSleeping = false;
                    _player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
                    _player.PlayerMovementController.Locked = false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs only while awake, because IsPlayerActive stops at the sleeping check first, so the
        /// HUD, lock and dialog are applied once per sleep.
        /// </summary>
        public bool CheckIfFellAsleep()
        {
            if (Infection.CurrentValue >= 100f) 
            {
                IsSleeping = true;
                _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Sleep");
                _player.PlayerMovementController.Locked = true;
                _gameManager.DisplayManager.ShowDialogView("FellAsleepDialog");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shake, sound and damage effect happen only while health is above 0. The death check also
        /// catches health that is already at 0 when IsDead is still false.
        /// </summary>
        public void MakeDamage(float damage)
        {
            if (Health.CurrentValue > 0)
            {
                _player.PlayerCameraFxController.CameraShaking.Shake();
                _gameManager.SoundManager.PlayGameFx("player_hurt", forcePlayFromBeginning:false);
                _player.PlayerUiController.ShowDamageEffect();
                Stats["Health"].UpdateStat(-damage);
            }

            if (Health.CurrentValue <= 0 && !IsDead)
            {
                ProcessDeath();
            }
        }

        /// <summary>
        /// Once IsDead is set, IsPlayerActive returns false, so no per-frame stat, movement or
        /// input updates follow.
        /// </summary>
        public void ProcessDeath()
        {
            IsDead = true;
            if (IsUnderWater)
            {
                _gameManager.SoundManager.StopGameFx("underwater_sounds");
            }
            _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Death");
            _player.PlayerMovementController.Locked = true;
            _player.PlayerCameraFxController.ShowDeathAnimation();
        }

        /// <summary>
        /// The checks have side effects and run in order: death, then waking, then falling asleep.
        /// Any of them stops the frame's player updates.
        /// </summary>
        public bool IsPlayerActive()
        {
            if (IsDead)
                return false;

            if (CheckSleepCondition())
            {
                return false;
            }
            
            if (CheckIfFellAsleep())
            {
                return false;
            }

            return true;
        }
    }
}
