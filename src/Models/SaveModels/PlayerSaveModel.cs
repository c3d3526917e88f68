using System;
using System.Collections.Generic;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of the player: place, play time, stats, skills, current craft, inventory,
    /// learned blueprints and quests.
    /// </summary>
    public class PlayerSaveModel
    {
        public int SaveVersion;
        public DateTime LogoutTs;
        public float CurrentCycleTime;
        public int CurrentGameDay;
        public Vector3 Position;
        public Vector3 Rotation;
        public int TotalSecondsPlayed;
        public int LastAirDropDay;
        public bool InBunker;
        public bool OnBed;
        public Dictionary<string, float> Stats;
        public Dictionary<string, float> Skills;
        public CurrentCraftSaveModel CurrentCraft;
        public PlayerInventorySaveModel PlayerInventory;
        public ListItemBaseSaveModel LearnedBlueprints;
        public BaseSceneSaveModel Quests;
    }
}
