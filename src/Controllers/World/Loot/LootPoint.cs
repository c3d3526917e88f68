/*
 * Tracks whether a loot point has been opened and when, and carries that across saves.
 * LootBoxOpened records the first opening, GetModel saves only looted points, and SetModel either
 * resets the point once its cooldown has passed or strips the reward from the box. Init must run
 * before SetModel, because it finds the child loot box that SetModel empties.
 */
using System;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot {
    [RequireComponent(typeof(GlobalIDComponent))]
    public class LootPoint : BaseSceneObject, IInitializable {
        public GlobalIDComponent GlobalId { get; private set; }
        
        public int Cooldown = 120;
        
        private bool _looted;
        public DateTime _lastOpenTime;
        
        private LootInventoryBox _lootInventory;

        public void Init(GameManager gameManager) {
            GlobalId = GetComponent<GlobalIDComponent>();

            _lootInventory = GetComponentInChildren<LootInventoryBox>();
            if (_lootInventory != null) {
                _lootInventory.Init(gameManager, this);
            }
        }

        public void LootBoxOpened() {
            if (!_looted) {
                _looted = true;
                // Only the first opening is stamped, so opening the box again while it is looted
                // does not restart the cooldown. Because DateTime.Now is saved and compared on
                // load, the cooldown keeps running in wall-clock time between sessions.
                _lastOpenTime = DateTime.Now;
            }
        }

        public override BaseSceneSaveModel GetModel() {
            if(!_looted) {
                // A null model means nothing is saved for an unlooted point.
                return null;
            }

            var model = new LootPointSaveModel();
            model.WorldId = GlobalId.WorldId;
            model.Looted = _looted;
            model.LastOpentTime = _lastOpenTime;

            return model;
        }

        public override void SetModel(BaseSceneSaveModel saveModel) {
            var model = saveModel as LootPointSaveModel;
            if (model != null) {
                _looted = model.Looted;
                _lastOpenTime = model.LastOpentTime;
                if (_looted) {
                    // Once more than Cooldown minutes have passed, the box is reset; otherwise its
                    // reward stays removed.
                    var minutes = DateTime.Now.Subtract(_lastOpenTime).TotalMinutes;
                    if (minutes > Cooldown) {
                        _looted = false;
                    } else {
                        _lootInventory.RemoveReward();
                    }
                }
            }
        }
    }
}
