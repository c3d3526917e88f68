/*
 * Holds a stock of resources that mining tools draw from. SetSettings rolls item amounts and a
 * per-hit size from the template for ProducerType. Hit turns a mining-tool hit into a random
 * product taken through Produce and adds it to the player's inventory. Produce lowers or removes
 * the stock entry. When the list empties and the template allows it, the producer unregisters
 * itself and is destroyed a second later.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class ResourceProducer : HitableProducer {
        public override List<KeyValuePair<ItemBase, int>> Products { get; set; }
        public override int ProductSize { get; set; }

        public ResourceProducerType ProducerType;
        public int GlobalId { get; set; }
        public bool OnDestroyState { get; set; }
        public bool SelfDestroyWhenEmpty { get; set; }

        private bool _initialized;
        private double _timeToRefresh;
        private PlayerViewController _player;

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);
            SetSettings();
            
            _initialized = true;
            _player = gameManager.LevelManager.Player;
        }

        public override void Hit(ItemBase weaponItem, float damageFactor) {
            var tool = weaponItem as ItemTool;
            // Hits from anything that is not an ItemTool, or on an empty producer, do nothing.
            if (tool != null && Products.Count > 0) {
                if (tool.IsMining) {
                    var randomIndex = Random.Range(0, Products.Count);
                    var keyValuePair = Products[randomIndex];
                    // The 树 and 木材 types use the tool's wood factor and every other type uses the
                    // stone factor, matching GetMaterialType.
                    var miningFactor = ProducerType == ResourceProducerType.树 || ProducerType == ResourceProducerType.木材 ?
                        tool.WoodMiningFactor : tool.StoneMiningFactor;
                    // Example: ProductSize 4 with factor 1.5 gives 6; Math.Round rounds halves to
                    // even by default, so 2.5 becomes 2.
                    var productCount = (int)System.Math.Round(ProductSize * miningFactor);
                    var resources = Produce(keyValuePair, randomIndex, productCount);
                    // Achievement counters and strength and agility points are granted only when
                    // something was actually taken.
                    if (resources != null && resources.Amount > 0) {
                        _player.InventoryController.PlayerInventory.AddItem(resources);
                        _player.PlayerUiController.ShowItemAddedText(resources);
                        if (resources.Item.Names.Contains("Wood")) {
                            GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack, resources.Amount);
                        } else if (resources.Item.Names.Contains("Stone")) {
                            GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Miner, resources.Amount);
                        }

                        _player.PlayerStatsController.Skills.UpgradableStats["Strength"].AddPoints(0.05f);
                        _player.PlayerStatsController.Skills.UpgradableStats["Agility"].AddPoints(0.025f);
                    }
                } else {
                    _player.PlayerUiController.ShowLogText(Localization.Get("wrong_mining_instrument"));
                }
            }
        }

        public override MaterialType GetMaterialType() {
            if (ProducerType == ResourceProducerType.树 || ProducerType == ResourceProducerType.木材) {
                return MaterialType.Wood;
            }
            return MaterialType.Stone;
        }

        public void DestroyObject() {
            Object.Destroy(gameObject);
        }

        public override ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count) {
            if (item.Value > 0) {
                // The take is capped by the stock. With stock 5 and count 6, the player gets 5 and
                // the entry is removed; with stock 10 and count 6, 4 is stored back as a new pair,
                // since KeyValuePair is immutable.
                var newCount = item.Value - count;
                if (newCount <= 0) {
                    count = item.Value;
                    Products.RemoveAt(idx);
                    DestoroyEmptyIfNeeded();
                }
                else {
                    Products[idx] = new KeyValuePair<ItemBase, int>(item.Key, newCount);
                }

                return new ItemHolder(item.Key, count);
            }

            // An entry with no stock yields null, which Hit checks for.
            DestoroyEmptyIfNeeded();
            return null;
        }

        private void DestoroyEmptyIfNeeded() {
            // Self-destruction starts only for producers whose template allows it, and only once
            // every entry is gone.
            if (!SelfDestroyWhenEmpty || Products.Count > 0) {
                return;
            }

            StartCoroutine(SelfDestroy());
        }

        private void SetSettings() {
            var resourceProducerTemplate = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ProducerType);

            Products = new List<KeyValuePair<ItemBase, int>>();

            foreach (var r in resourceProducerTemplate.Resources) {
                // Integer Random.Range excludes its upper bound, so the +1 makes both template Min
                // and Max reachable, for example 3 to 5.
                Products.Add(new KeyValuePair<ItemBase, int>(
                    FactoryManager.ItemBasePool.GetItem(r.Key), Random.Range(r.Value.Min, r.Value.Max + 1)));
            }

            ProductSize = Random.Range(resourceProducerTemplate.ProductSize.Min, resourceProducerTemplate.ProductSize.Max + 1);
            SelfDestroyWhenEmpty = resourceProducerTemplate.SelfDestroyWhenEmpty;
        }

        private IEnumerator SelfDestroy() {
            // Unregistering and setting OnDestroyState happen before the one-second wait, so the
            // producer is marked as ending while it is still in the scene.
            GameManager.LevelManager.WorldObjectsCreator.RemoveResourceSpawner(this);
            OnDestroyState = true;
            yield return new WaitForSeconds(1f);
            DestroyObject();
        }
    }
}
