/*
 * Rebuilds scene save models from JSON by the type name each one carries. The JSON overload reads
 * the type, gets an empty model of that type from the string overload, and then lets the model
 * fill itself from the data part. Nested models such as quests and parallel tasks call back into
 * it the same way.
 */
using System;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// Makes an empty save model of the type written by BaseSceneSaveModel.SerializeToJson.
    /// </summary>
    public class SaveModelFactory
    {
        public BaseSceneSaveModel GetSaveModel(string type)
        {
            // The name must match a SaveModelType member exactly. Enum.Parse throws on an unknown
            // name, and a member with no case below falls through to null.
            switch ((SaveModelType) Enum.Parse(typeof(SaveModelType), type))
            {
                case SaveModelType.ElectricalControlUnit:
                    return new ElectricalControlUnitSaveModel();
                case SaveModelType.FuelTank:
                    return new FuelTankSaveModel();
                case SaveModelType.Generator:
                    return new ElectricGeneratorSaveModel();
                case SaveModelType.ElectricSwitch:
                    return new ElectricSwitchSaveModel();
                case SaveModelType.ElectricConsumer:
                    return new ElectricConsumerSaveModel();
                case SaveModelType.LootPointSaveModel:
                    return new LootPointSaveModel();
                case SaveModelType.QuestSaveModel:
                    return new QuestSaveModel();
                case SaveModelType.TaskSaveModel:
                    return new TaskSaveModel();
                case SaveModelType.QuestSystemSaveModel:
                    return new QuestSystemSaveModel();
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the model from the {"type", "data"} that SerializeToJson wrote.
        /// </summary>
        public BaseSceneSaveModel GetSaveModel(JSONObject json)
        {
            // The type must have a case in the string overload, because the returned model is used
            // at once.
            var model = GetSaveModel(json["type"].str);
            model.Deserialize(json["data"]);
            return model;
        }
    }
}
