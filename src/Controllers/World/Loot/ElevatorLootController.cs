/*
 * Sells random loot through an elevator. Use opens a selection dialog and subscribes SpawnLoot to
 * it. SpawnLoot charges tickets by tier, switches the linked object off, fills the box's
 * InitialItems from a fixed table of item rolls, spawns the box contents and switches the linked
 * object back on after a delay. InitialItems serves as a scratch list that holds rolls only
 * between filling and spawning; it is emptied at Init and after every spawn.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.GameDialogs;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Controllers.World.Loot {
    public class ElevatorLootController : BaseActivator, IBaseInteractive {
        public InventoryBox ElevatorLootBox;
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        
        private UiLootElevatorDialog _dialog;
        private GameManager _gameManager;

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);
            _gameManager = gameManager;
            MainGameObject = gameObject;

            ElevatorLootBox.Init(_gameManager);
            // Replaces any preset items so the box holds only what SpawnLoot rolls.
            ElevatorLootBox.InitialItems = new Dictionary<string, int>();
        }

        public bool Use(PlayerViewController pvc = null) {
            _dialog = _gameManager.DisplayManager.ShowDialogView("LootElevatorDialog") as UiLootElevatorDialog;
            // Removing before adding keeps at most one subscription when the same dialog instance
            // is shown again, so one selection pays and spawns once.
            _dialog.OnSelectLootType -= SpawnLoot;
            _dialog.OnSelectLootType += SpawnLoot;
            return true;
        }

        public bool IsUsing() {
            return true;
        }

        public void SpawnLoot(ElevatorLootType type)
        {
            // Payment comes first; with too few tickets nothing is spawned and the linked object's
            // state is left untouched.
            if (!GetPayIfExist(type))
            {
                _gameManager.LevelManager.Player.PlayerUiController.ShowLogText(Localization.Get("ui-not_enough_tickets"));
                return;
            }

            // The wait is read before SetState(false) changes the state: 2 s if the linked object
            // was inactive, 4 s if it was active.
            float timeToWait = !LinkedObject.ActivatedState ? 2 : 4;

            LinkedObject.SetState(false);

            if (type == ElevatorLootType.Standart)
            {
                AddItem("plasma", 2, 5);
                AddItem("canned_food_fish", 1, 3);
                AddItem("medkit", 1, 1);
                AddItem("torch", 1, 1);
                AddItem("bow", 1, 1, 60);
                AddItem("fuel_cell", 1, 1, 8);
                AddItem("ammo_pistol", 5, 20, 20);
            }
            else if (type == ElevatorLootType.Premium)
            {
                AddItem("medkit", 1, 2);
                AddItem("canned_food_fish", 3, 7, 70);
                AddItem("antidote", 1, 2, 70);
                // PlayerHasFewerThan returns true when the player has fewer than the
                // count, so this item only drops if the player lacks it.
                if (PlayerHasFewerThan("rifle", 1))
                {
                    AddItem("rifle", 1, 1, 20);
                }
                AddItem("ammo_carbine", 12, 25, 60);

                if(PlayerHasFewerThan("electrical_control_unit", 1))
                {
                    AddItem("electrical_control_unit", 1, 1, 30);
                }
                AddItem("glass_fragment", 30, 60, 70);

            }
            else if (type == ElevatorLootType.Exclusive)
            {
                // The threshold here is 2, so a player holding one carbine can still receive a
                // second.
                if (PlayerHasFewerThan("carbine", 2))
                {
                    AddItem("carbine", 1, 1);
                }
                AddItem("medical_bag", 1, 2);
                AddItem("laser_turret", 1, 1, 5);
                if (PlayerHasFewerThan("fuel_cell", 5))
                {
                    AddItem("fuel_cell", 1, 3, 80);
                }
                AddItem("antidote", 2, 4);
                AddItem("metal_fragment", 30, 70);

                if (PlayerHasFewerThan("electrical_generator", 1))
                {
                    AddItem("electrical_generator", 1, 1, 60);
                }
                if (PlayerHasFewerThan("fuel_tank", 1))
                {
                    AddItem("fuel_tank", 1, 1, 60);
                }
            }

            ElevatorLootBox.SpawnInventory();
            // Clearing after spawning keeps one purchase's rolls from carrying into the next.
            ElevatorLootBox.InitialItems.Clear();

            if (_dialog != null)
            {
                _dialog.Close();
            }
            StartCoroutine(StartElevator(timeToWait));
        }

        public static int GetPriceForLootType(ElevatorLootType type)
        {
            int price = 0;
            // Standart costs 10, Premium 30 and Exclusive 50; any other value costs 0 and so
            // always passes the ticket check.
            if (type == ElevatorLootType.Standart)
            {
                price = 10;
            }
            else if (type == ElevatorLootType.Premium)
            {
                price = 30;
            }
            else if (type == ElevatorLootType.Exclusive)
            {
                price = 50;
            }

            return price;
        }

        private bool GetPayIfExist(ElevatorLootType type) {
            var price = GetPriceForLootType(type);

            // Tickets are removed only when the full price is available, so a failed check costs
            // nothing.
            if (_gameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("ticket") >= price) {
                _gameManager.LevelManager.Player.InventoryController.PlayerInventory.RemoveAmountResourceByName("ticket", price);
                return true;
            }
            return false;
        }

        private void OnDestroy() {
            // Unsubscribing stops a later selection in the dialog from calling SpawnLoot on this
            // destroyed controller.
            if(_dialog != null)
            {
                _dialog.OnSelectLootType -= SpawnLoot;
            }
        }

        private void AddItem(string itemId, int minAmount, int maxAmount, int chance = 100) {
            // Random.Range(1, 101) yields 1 to 100, so chance 60 succeeds on 60 of the 100 values;
            // chance 100 skips the roll.
            if (chance == 100 || Random.Range(1, 101) <= chance)
            {
                // The integer upper bound is exclusive, hence the +1: AddItem("plasma", 2, 5)
                // gives 2 to 5. A later roll for the same id overwrites the earlier amount.
                var amount = Random.Range(minAmount, maxAmount + 1);
                ElevatorLootBox.InitialItems[itemId] = amount;
            }
        }

        private IEnumerator StartElevator(float secondsToWait) {
            yield return new WaitForSeconds(secondsToWait);
            LinkedObject.SetState(true);
        } 

        private bool PlayerHasFewerThan(string itemName, int neededCount) {
            return _gameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(itemName) < neededCount;
        }
    }
}
