using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.GameWorldData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Models parsed from the references. Animals, BaseBuildings, ProducerTemplates and PlantsData
    /// are objects keyed by name.
    /// </summary>
    public class ModelsData
    {
        public GameWorldTimeData GameWorldData { get; private set; }
        public Dictionary<string, AnimalTemplate> AnimalTemplates { get; private set; }
        public Dictionary<string, BaseBuildingModel> BaseBuildingModels { get; private set; }
        public Dictionary<string, ResourceProducerTemplate> ResourceProducerTemplates { get; private set; }
        public Dictionary<string, PlantModel> PlantModels { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            var references = gameManager.ReferencesManager;
            GameWorldData = new GameWorldTimeData(new JSONObject(references.GetReference(ReferencesNames.GameWorldTimeData)));

            AnimalTemplates = new Dictionary<string, AnimalTemplate>();
            foreach (var pair in GetObjects(references, ReferencesNames.Animals))
            {
                AnimalTemplates[pair.Key] = new AnimalTemplate(pair.Value);
            }

            BaseBuildingModels = new Dictionary<string, BaseBuildingModel>();
            foreach (var pair in GetObjects(references, ReferencesNames.BaseBuildings))
            {
                BaseBuildingModels[pair.Key] = new BaseBuildingModel(pair.Value, pair.Key);
            }

            ResourceProducerTemplates = new Dictionary<string, ResourceProducerTemplate>();
            foreach (var pair in GetObjects(references, ReferencesNames.ProducerTemplates))
            {
                ResourceProducerTemplates[pair.Key] = new ResourceProducerTemplate(pair.Value);
            }

            PlantModels = new Dictionary<string, PlantModel>();
            foreach (var pair in GetObjects(references, ReferencesNames.PlantsData))
            {
                PlantModels[pair.Key] = new PlantModel(pair.Value, pair.Key);
            }

            ModelsManager.ModelsData = this;
        }

        private static Dictionary<string, JSONObject> GetObjects(ReferencesManager references, ReferencesNames name)
        {
            return MyJsonHelper.ConvertToDictStringObject(new JSONObject(references.GetReference(name)));
        }
    }
}
