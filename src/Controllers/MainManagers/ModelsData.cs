/*
 * Builds the game's data models from the references held by ReferencesManager. Each named
 * reference is parsed as JSON. The world time data becomes one object, and the other references
 * become dictionaries of models keyed by their top-level names. Once all are built, the instance
 * publishes itself through the static ModelsManager.ModelsData, so the models must be initialised
 * after the references load.
 */
using System;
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
            // World time data is a single object, not a keyed collection.
            GameWorldData = new GameWorldTimeData(new JSONObject(references.GetReference(ReferencesNames.GameWorldTimeData)));

            // Animal and producer templates ignore the key name passed in. Buildings and plants
            // also get it as their name.
            AnimalTemplates = GetModels(references, ReferencesNames.Animals, (json, name) => new AnimalTemplate(json));
            BaseBuildingModels = GetModels(references, ReferencesNames.BaseBuildings, (json, name) => new BaseBuildingModel(json, name));
            ResourceProducerTemplates = GetModels(references, ReferencesNames.ProducerTemplates,
                (json, name) => new ResourceProducerTemplate(json));
            PlantModels = GetModels(references, ReferencesNames.PlantsData, (json, name) => new PlantModel(json, name));

            // The instance is published only after every dictionary is filled, so readers never
            // see a partial set. Calling Initialize again replaces the published instance.
            ModelsManager.ModelsData = this;
        }

        /// <summary>
        /// Turns each top-level pair of a reference into a model through create. The pair's key is
        /// passed as the name and used as the dictionary key.
        /// </summary>
        private static Dictionary<string, T> GetModels<T>(ReferencesManager references, ReferencesNames name,
            Func<JSONObject, string, T> create)
        {
            var models = new Dictionary<string, T>();
            foreach (var pair in MyJsonHelper.ConvertToDictStringObject(new JSONObject(references.GetReference(name))))
            {
                // The indexer assignment means a repeated key replaces the earlier model instead
                // of throwing.
                models[pair.Key] = create(pair.Value, pair.Key);
            }
            return models;
        }
    }
}
