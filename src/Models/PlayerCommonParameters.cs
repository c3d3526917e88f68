/*
 * Holds the player's start values read from the PlayerInitialData reference. Every property keeps
 * its default until Initialize runs, so Initialize must be called before they are read. It needs a
 * GameManager whose ReferencesManager can supply that reference.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Начальные параметры игрока из справочника PlayerInitialData
    /// </summary>
    public class PlayerCommonParameters
    {
        public float StartGameCycleTime { get; private set; }
        public int StartGameDay { get; private set; }
        public float EnergyRecoverySpeed { get; private set; }
        public float EnergyRecoverySpeedOnBed { get; private set; }
        public List<string> DefaultBlueprints { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            var json = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.PlayerInitialData));
            // These reads pass no fallback, so missing keys give whatever the helper returns
            // without one.
            StartGameCycleTime = MyJsonHelper.GetFloatField(json, "start_game_cycle_time");
            StartGameDay = MyJsonHelper.GetIntField(json, "start_game_day");
            EnergyRecoverySpeed = MyJsonHelper.GetFloatField(json, "energy_recovery_speed");
            EnergyRecoverySpeedOnBed = MyJsonHelper.GetFloatField(json, "energy_recovery_speed_on_bed");
            // A list of item names used as the player's default blueprints.
            DefaultBlueprints = MyJsonHelper.GetListStringField(json, "default_blueprints");
        }
    }
}
