/*
 * Saves a quest task's id, completion flag and progress count. It reads them back with
 * MyJsonHelper, so missing fields become an empty string, false and 0. QuestSaveModel also reads
 * it directly for the task from a quest's queue.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem
{
    /// <summary>
    /// Save model of one quest task: its id, whether it is complete and its progress count.
    /// </summary>
    public class TaskSaveModel : BaseSceneSaveModel
    {
        public string Id;
        public bool IsComplete;
        public int CurrentValue;

        public TaskSaveModel()
        {
            SaveModelType = SaveModelType.TaskSaveModel;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("Id", Id);
            json.AddField("IsComplete", new JSONObject(IsComplete));
            json.AddField("CurrentValue", CurrentValue);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            Id = MyJsonHelper.GetStringField(json, "Id");
            IsComplete = MyJsonHelper.GetBoolField(json, "IsComplete");
            // Read through GetIntField, so a fractional stored value is truncated toward zero.
            CurrentValue = MyJsonHelper.GetIntField(json, "CurrentValue");
        }
    }
}
