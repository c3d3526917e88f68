/*
 * Gathers the whole player state for a save and converts it to and from one JSON object. The JSON
 * constructor reads each field in turn: simple values through MyJsonHelper with defaults, and
 * nested parts through their own save models. GetSerializedJson writes the same keys back. Stats
 * and skills are stored as JSON objects mapping names to numbers, and quests go through
 * SaveModelFactory so their model type is kept. The empty constructor leaves every reference null,
 * so CurrentCraft, PlayerInventory, LearnedBlueprints, Stats and Skills must be set before
 * serializing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Tools.WorkWithFiles;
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

        public PlayerSaveModel()
        {
        }

        public PlayerSaveModel(JSONObject jsonObject)
        {
            SaveVersion = MyJsonHelper.GetIntField(jsonObject, "SaveVersion");
            // Read directly rather than through MyJsonHelper, so this field must be present. The
            // "o" format with RoundtripKind brings back the saved instant and its kind unchanged.
            LogoutTs = DateTime.Parse(jsonObject["LogoutTs"].str, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObject, "CurrentCycleTime");
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObject, "CurrentGameDay");
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            TotalSecondsPlayed = MyJsonHelper.GetIntField(jsonObject, "TotalSecondsPlayed");
            LastAirDropDay = MyJsonHelper.GetIntField(jsonObject, "LastAirDropDay");
            InBunker = MyJsonHelper.GetBoolField(jsonObject, "InBunker");
            OnBed = MyJsonHelper.GetBoolField(jsonObject, "OnBed");
            Stats = ToFloatDictionary(jsonObject["Stats"]);
            Skills = ToFloatDictionary(jsonObject["Skills"]);
            CurrentCraft = new CurrentCraftSaveModel(jsonObject["CurrentCraft"]);
            PlayerInventory = new PlayerInventorySaveModel(jsonObject["PlayerInventory"]);
            LearnedBlueprints = new ListItemBaseSaveModel(jsonObject["LearnedBlueprints"]);
            var quests = jsonObject["Quests"];
            // A missing key and a JSON null both mean no quests and leave Quests null. This covers
            // the null that GetSerializedJson passes when Quests is null.
            if (quests != null && !quests.IsNull)
            {
                Quests = FactoryManager.SaveModelFactory.GetSaveModel(quests);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("SaveVersion", SaveVersion);
            json.AddField("LogoutTs", LogoutTs.ToString("o", CultureInfo.InvariantCulture));
            json.AddField("CurrentCycleTime", CurrentCycleTime);
            json.AddField("CurrentGameDay", CurrentGameDay);
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            json.AddField("TotalSecondsPlayed", TotalSecondsPlayed);
            json.AddField("LastAirDropDay", LastAirDropDay);
            json.AddField("InBunker", new JSONObject(InBunker));
            json.AddField("OnBed", new JSONObject(OnBed));
            json.AddField("Stats", ToJson(Stats));
            json.AddField("Skills", ToJson(Skills));
            json.AddField("CurrentCraft", CurrentCraft.GetSerializedJson());
            json.AddField("PlayerInventory", PlayerInventory.GetSerializedJson());
            json.AddField("LearnedBlueprints", LearnedBlueprints.GetSerializedJson());
            json.AddField("Quests", Quests != null ? Quests.SerializeToJson() : null);
            return json;
        }

        /// <summary>
        /// Turns a JSON object of names to numbers into a dictionary; a null object gives an empty
        /// dictionary. With a repeated key, the later value wins. For example, {"hp": 80, "thirst":
        /// 20} becomes hp → 80 and thirst → 20.
        /// </summary>
        private static Dictionary<string, float> ToFloatDictionary(JSONObject jsonObject)
        {
            var result = new Dictionary<string, float>();
            foreach (var pair in MyJsonHelper.ConvertToDictStringObject(jsonObject))
            {
                result[pair.Key] = pair.Value.n;
            }
            return result;
        }

        /// <summary>
        /// Writes each pair as a numeric field, the inverse of ToFloatDictionary.
        /// </summary>
        private static JSONObject ToJson(Dictionary<string, float> values)
        {
            var json = new JSONObject();
            foreach (var pair in values)
            {
                json.AddField(pair.Key, pair.Value);
            }
            return json;
        }
    }
}
