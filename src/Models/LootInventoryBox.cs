/*
 * Loot container whose contents are rolled when it is initialised. Either Init overload builds the
 * reward table with SetReward, calls SpawnInventory(true), adds fuel items to gas-station fuel
 * boxes and marks the box unmoveable. The overload that takes a LootPoint also keeps it, so that
 * opening the box with Use reports back to that point. Simple and bunker boxes pick one of up to
 * six reward tiers, and the range of tiers grows with the player's survived days.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models
{
	public class LootInventoryBox : InventoryBox
    {
        /// <summary>
        /// Must be set before Init, because SetReward and SpawnGas both branch on it.
        /// </summary>
        public LootType LootBoxType;

        /// <summary>
        /// Null when the box was set up through the one-argument Init, in which case Use skips the
        /// notification.
        /// </summary>
        private LootPoint _lootPoint;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            SetReward();
            SpawnInventory(true);
            SpawnGas();
            Unmoveable = true;
        }

        public void Init(GameManager gameManager, LootPoint lootPoint)
        {
            base.Init(gameManager);
            _lootPoint = lootPoint;
            SetReward();
            SpawnInventory(true);
            SpawnGas();
            Unmoveable = true;
        }

	    /// <summary>
	    /// Runs the base behaviour first and returns true whatever the base call returned.
	    /// </summary>
	    public override bool Use(PlayerViewController pvc = null)
	    {
	        base.Use(pvc);
	        if (_lootPoint != null)
	        {
	            _lootPoint.LootBoxOpened();
	        }
	        return true;
	    }

        /// <summary>
        /// Empties both the reward table and the current inventory contents.
        /// </summary>
        public void RemoveReward()
        {
            InitialItems.Clear();
            _inventory.Clear();
        }

        private void SpawnGas()
	    {
	        if (LootBoxType == LootType.GasStationFuel)
	        {
	            var liquidCan = FactoryManager.ItemHolderFactory.GetItem("gas_can_medium") as LiquidCanItemHolder;
	            float canVolume = (liquidCan.Item as Items.ItemFluidCan).CanVolume;
                // Random.Range with floats includes both ends, so a can with volume 10 holds
                // between 1 and 7 units of fluid.
                liquidCan.FluidAmount = canVolume * Random.Range(0.1f, 0.7f);
                _inventory.Add(liquidCan);

                var fuel = FactoryManager.ItemHolderFactory.GetItem("fuel_cell");
                _inventory.Add(fuel);
            }
	    }

	    private void SetReward()
        {
            // Each call replaces InitialItems with a new dictionary. A LootBoxType with no branch
            // below, such as GasStationFuel, leaves the dictionary empty.
            MaxSlots = 8;
            InitialItems = new Dictionary<string, int>();
            if (LootBoxType == LootType.Simple)
            {
                InitialItems["water_bottle"] = Random.Range(1, 2);
                InitialItems["canned_food_fish"] = Random.Range(1, 2);

                // Higher tiers stay out of reach early on: on day 2 only tiers 0 and 1 can come
                // up.
                int rewardType = GetRewardType();
                if (rewardType == 0)
                {
                    AddItem("stone_hatchet", 0, 1);
                }
                
                if (rewardType == 1)
                {
                    AddItem("metal_hatchet", 0, 1);
                    AddItem("plasma", 0, 1);
                }
                if (rewardType == 2)
                {
                     AddItem("wood_plank", 0, 6);
                     AddItem("glass_fragment", 0, 11);
                }
                
                if (rewardType == 3)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                }
                if (rewardType == 4)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("gunpowder", 12, 16);
                }
                if (rewardType == 5)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("metal_fragment", 12, 16);
                }
            }
            else if (LootBoxType == LootType.BunkerRoom)
            {
                InitialItems["water_bottle"] = Random.Range(1, 2);
                InitialItems["canned_food_fish"] = Random.Range(1, 2);

                int rewardType = GetRewardType();

                if (rewardType == 0)
                {
                    AddItem("torch", 0, 1);
                }
                
                if (rewardType == 1)
                {
                    AddItem("metal_hatchet", 0, 1);
                    AddItem("plasma", 0, 1);
                }
                
                if (rewardType == 2)
                {
                     AddItem("wood_plank", 2, 6);
                     AddItem("glass_fragment", 1, 11);
                    AddItem("fuel_item", 0, 1);
                    
                }
                
                if (rewardType == 3)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("ammo_pistol", 0, 20);
                    // Circuit boards are added only with a 5 percent chance here, and the rifle
                    // tier below uses 15.
                    AddItem("circuit_board", 0, 1, 5);
                }
                
                if (rewardType == 4)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("gunpowder", 12, 16);
                    AddItem("ammo_rifle", 0, 15);
                }
                
                if (rewardType == 5)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("metal_fragment", 12, 16);
                    AddItem("rifle", 0, 1);
                    AddItem("circuit_board", 0, 1, 15);
                }
            }
            else if (LootBoxType == LootType.GasStation)
            {
                // Gas-station boxes skip the tier roll and always get the same item list, though
                // each amount may roll 0.
                AddItem("water_bottle", 0, 2);
                AddItem("canned_food_fish", 0, 1);
                AddItem("metal_fragment", 0, 16);
                AddItem("wood_plank", 0, 6);
                AddItem("glass_fragment", 0, 8);
            }
            Name = "Loot";
	    }

        /// <summary>
        /// Writes a random amount from minAmount to maxAmount inclusive and overwrites any earlier
        /// entry for the item. When chance is below 100 it rolls 1 to 100 and keeps the item if the
        /// roll is at most chance, so a chance of 15 succeeds 15 times in 100. A minAmount of 0 can
        /// leave an entry with an amount of 0.
        /// </summary>
        private void AddItem(string itemId, int minAmount, int maxAmount, int chance = 100)
        {
            if (chance == 100 || Random.Range(1, 101) <= chance)
            {
                InitialItems[itemId] = Random.Range(minAmount, maxAmount + 1);
            }

        }

	    /// <summary>
	    /// Caps the player's total in-game days at 6 and draws from an exclusive integer range
	    /// starting at 0. The tier is therefore between 0 and the capped day count minus one, so at
	    /// most 5.
	    /// </summary>
	    private int GetRewardType()
	    {
	        var daysSurvived = _gameManager.LevelManager.Player.PlayerStatsController.TotalInGameDays;

	        if (daysSurvived >= 6)
	        {
	            daysSurvived = 6;
	        }
	        return Random.Range(0, daysSurvived);
	    }
    }
 }
