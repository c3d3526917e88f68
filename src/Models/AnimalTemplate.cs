/*
 * Builds one animal description from a JSON object, reading names, prefab and sound identifiers,
 * combat and speed values, and the rewards dropped on death.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    public class AnimalTemplate
    {
        public AnimalTemplate(JSONObject json)
        {
            // A missing text field becomes an empty string instead of null, so later string use
            // needs no null checks.
            AnimalName =
                Tools.WorkWithFiles.MyJsonHelper.GetStringField(json, "animal_name", string.Empty);
            AnimalNameLocalized =
                Tools.WorkWithFiles.MyJsonHelper.GetStringField(json, "animal_name_localized", string.Empty);
            AnimalPrefab =
                Tools.WorkWithFiles.MyJsonHelper.GetStringField(json, "animal_prefab", string.Empty);
            AttackSound =
                Tools.WorkWithFiles.MyJsonHelper.GetStringField(json, "sound_attack", string.Empty);
            DeadSound =
                Tools.WorkWithFiles.MyJsonHelper.GetStringField(json, "sound_dead", string.Empty);
            
            // A missing numeric field becomes 0, so an animal with no "points_health" field starts
            // with zero health.
            HealthPoints = Tools.WorkWithFiles.MyJsonHelper.GetFloatField(json, "points_health", 0);
            AttackPoints = Tools.WorkWithFiles.MyJsonHelper.GetFloatField(json, "points_attack", 0);
            WalkSpeed = Tools.WorkWithFiles.MyJsonHelper.GetFloatField(json, "speed_walk", 0);
            RunSpeed = Tools.WorkWithFiles.MyJsonHelper.GetFloatField(json, "speed_run", 0);
            
            DeadReward = new List<ItemRewardModel>();
            // Unlike the other fields, "items" has no default; each element of its list becomes
            // one ItemRewardModel, in list order.
            foreach (JSONObject listItem in json["items"].list)
            {
                DeadReward.Add(new ItemRewardModel(listItem));
            }
        }

        public string AnimalName { get; set; }
        
        public string AnimalNameLocalized { get; set; }
        
        public string AnimalPrefab { get; set; }
        
        public string AttackSound { get; set; }
        
        public string DeadSound { get; set; }
        
        public float HealthPoints { get; set; }
        
        public float AttackPoints { get; set; }
        
        public float WalkSpeed { get; set; }
        
        public float RunSpeed { get; set; }
        
        public List<ItemRewardModel> DeadReward { get; set; }
    }
}
