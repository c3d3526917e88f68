/*
 * Registers the scene's loot points and bunker turrets with the GameManager at startup, and saves
 * and restores loot point state. Loot points are indexed by world id, which both save directions
 * use to match models to scene objects. Turrets are initialized but not kept, so they take no part
 * in saving here.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.Technics.Turret;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using Assets.Scripts.Utility;
using UnityEngine;

// ReSharper disable LoopCanBeConvertedToQuery

namespace Assets.Scripts.Controllers.MainManagers
{
    public class EnviromentManager : BaseSceneObject, IInitializable
    {
        /// <summary>
        /// key - GlobalId.WorldId
        /// </summary>
        public Dictionary<string, LootPoint> LootPoints;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            LootPoints = new Dictionary<string, LootPoint>();
            // FindObjectsOfType returns active objects only; Add throws if two loot points share a
            // WorldId.
            var lootPoints = FindObjectsOfType<LootPoint>();
            foreach (var lootPoint in lootPoints)
            {
                lootPoint.gameObject.Initialize(_gameManager);
                LootPoints.Add(lootPoint.GlobalId.WorldId, lootPoint);
            }

            var bunkerTurrets = FindObjectsOfType<BunkerTurret>();
            foreach (var bunkerTurret in bunkerTurrets)
            {
                bunkerTurret.gameObject.Initialize(_gameManager);
            }

        }

        public override List<BaseSceneSaveModel> GetModels()
        {
            var models = new List<BaseSceneSaveModel>();
            foreach (var lootpoint in LootPoints.Values)
            {
	            // A loot point returning null adds nothing to the save list.
	            var model = lootpoint.GetModel();
	            if (model != null)
	            {
		            models.Add(model);
	            }
            }
            return models;
        }

        public override void SetModels(List<BaseSceneSaveModel> saveModels)
        {
            foreach (var saveModel in saveModels)
            {
                // Models of other types are ignored, and loot models whose WorldId matches no loot
                // point in this scene are skipped.
                if (saveModel.SaveModelType == SaveModelType.LootPointSaveModel)
                {
                    var lootSave = saveModel as LootPointSaveModel;
                    if (LootPoints.ContainsKey(lootSave.WorldId))
                    {
                        LootPoints[lootSave.WorldId].SetModel(lootSave);
                    }
                }
            }
        }

    }
}
