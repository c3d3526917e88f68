/*
 * Saves one quest: its id, its status as an int, the current task from its queue and any parallel
 * tasks. Nested models are written with SerializeToJson, which wraps each one in a type and data
 * pair. The queued task is always a TaskSaveModel and is rebuilt directly from its data part.
 * Parallel tasks go through SaveModelFactory, so each comes back as its recorded type. Both nested
 * parts are optional and stay null when absent.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem
{
    /// <summary>
    /// Save model of a quest: its status, the current queued task and the parallel tasks.
    /// </summary>
    public class QuestSaveModel : BaseSceneSaveModel
    {
        public string Id;
        public QuestStatus Status;
        public TaskSaveModel LastTaskFromQueueSaveModel;
        public List<BaseSceneSaveModel> ParallelTasksSaveModels;

        public QuestSaveModel()
        {
            SaveModelType = SaveModelType.QuestSaveModel;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("Id", Id);
            // Stored as the enum's number, so changing the values of QuestStatus would change what
            // saved quests load as.
            json.AddField("Status", (int) Status);
            if (LastTaskFromQueueSaveModel != null)
            {
                json.AddField("LastTaskFromQueueSaveModel", LastTaskFromQueueSaveModel.SerializeToJson());
            }
            if (ParallelTasksSaveModels != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in ParallelTasksSaveModels)
                {
                    array.Add(model.SerializeToJson());
                }
                json.AddField("ParallelTasksSaveModels", array);
            }
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            Id = MyJsonHelper.GetStringField(json, "Id");
            Status = (QuestStatus) MyJsonHelper.GetIntField(json, "Status");
            if (json.HasField("LastTaskFromQueueSaveModel"))
            {
                LastTaskFromQueueSaveModel = new TaskSaveModel();
                // Only the data part is read; the type part is skipped because this model is known
                // to be a task.
                LastTaskFromQueueSaveModel.Deserialize(json["LastTaskFromQueueSaveModel"]["data"]);
            }
            if (json.HasField("ParallelTasksSaveModels"))
            {
                ParallelTasksSaveModels = new List<BaseSceneSaveModel>();
                foreach (var jsonObject in json["ParallelTasksSaveModels"].list)
                {
                    ParallelTasksSaveModels.Add(FactoryManager.SaveModelFactory.GetSaveModel(jsonObject));
                }
            }
        }
    }
}
