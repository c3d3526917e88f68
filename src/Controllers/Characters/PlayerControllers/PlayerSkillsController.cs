/*
 * Builds the player's upgradable skills when constructed, from the "skills" section of the
 * PlayerStats reference JSON. Each entry becomes a PlayerStatUpgradable, initialized from its JSON
 * value and stored in UpgradableStats under its JSON name. The eight named fields then point to
 * the same objects as the dictionary, so progress made through either is shared. The reference
 * data must contain all eight names from Strength to Farming, because a missing one makes the
 * dictionary indexer throw KeyNotFoundException during construction.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerSkillsController
    {
        private GameManager _gameManager;
        private PlayerViewController _player;


        public Dictionary<string, PlayerStatUpgradable> UpgradableStats;

        public PlayerStatUpgradable Strength;
        public PlayerStatUpgradable Agility;
        public PlayerStatUpgradable Luck;
        public PlayerStatUpgradable Medical;
        public PlayerStatUpgradable Craft;
        public PlayerStatUpgradable Electronics;
        public PlayerStatUpgradable Mechanics;
        public PlayerStatUpgradable Farming;


        public PlayerSkillsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            InitSkillsData();
        }

        private void InitSkillsData()
        {
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>();

            JSONObject tmpJsonObject = new JSONObject(_gameManager.ReferencesManager.References["PlayerStats"]);
            Dictionary<string, JSONObject> skillsData = MyJsonHelper.ConvertToDictStringObject(tmpJsonObject["skills"]);
            foreach (var stat in skillsData)
            {
                // Entries beyond the eight named skills are kept, but only in the dictionary.
                UpgradableStats[stat.Key] = new PlayerStatUpgradable();
                UpgradableStats[stat.Key].Initialize(stat.Value);
            }

            Strength = UpgradableStats["Strength"];
            Agility = UpgradableStats["Agility"];
            Luck = UpgradableStats["Luck"];
            Medical = UpgradableStats["Medical"];
            Craft = UpgradableStats["Craft"];
            Electronics = UpgradableStats["Electronics"];
            Mechanics = UpgradableStats["Mechanics"];
            Farming = UpgradableStats["Farming"];
        }
    }
}
