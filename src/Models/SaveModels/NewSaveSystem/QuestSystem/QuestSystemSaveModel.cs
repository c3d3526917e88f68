/*
 * Saves every quest as a JSON array under the Quests key. Each entry is wrapped by SerializeToJson
 * and rebuilt by SaveModelFactory to its recorded type.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem
{
    /// <summary>
    /// Save model of the quest system: one model per quest.
    /// </summary>
    public class QuestSystemSaveModel : BaseSceneSaveModel
    {
        public List<BaseSceneSaveModel> Quests;

        public QuestSystemSaveModel()
        {
            SaveModelType = SaveModelType.QuestSystemSaveModel;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            var array = new JSONObject(JSONObject.Type.ARRAY);
            // A null list is written as an empty array, and Deserialize always makes a new list,
            // so a null list saves and loads back as an empty one. The Quests key must be present
            // when loading.
            if (Quests != null)
            {
                foreach (var model in Quests)
                {
                    array.Add(model.SerializeToJson());
                }
            }
            json.AddField("Quests", array);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            Quests = new List<BaseSceneSaveModel>();
            foreach (var jsonObject in json["Quests"].list)
            {
                Quests.Add(FactoryManager.SaveModelFactory.GetSaveModel(jsonObject));
            }
        }
    }
}
