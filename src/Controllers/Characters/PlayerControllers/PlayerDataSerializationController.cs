/*
 * Turns the player's state into a PlayerSaveModel and back. GetModel reads the time of day,
 * position, stats, skills, running craft, inventory, learned blueprints and quests. As a side
 * effect, it adds the session's play time to the stats controller and restarts the session clock.
 * RestoreDataFromSaveModel writes the same data back and works out the real time since logout for
 * the energy refresh. It needs the screen effects controller initialized first.
 */
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.SaveModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerDataSerializationController
    {
		private GameManager _gameManager;
		private PlayerViewController _player;

		public PlayerDataSerializationController(GameManager gameManager)
        {
			_gameManager = gameManager;
			_player = gameManager.LevelManager.Player;
		}

		public PlayerSaveModel GetModel()
		{
			PlayerSaveModel saveModel = new PlayerSaveModel();
            saveModel.SaveVersion = 1;
			saveModel.LogoutTs = DateTime.Now;
			saveModel.CurrentCycleTime = _gameManager.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime();
			saveModel.CurrentGameDay = _gameManager.LevelManager.WorldController.GameTimeController.GetCurrentGameDay();
			var playerPosition = _player.CachedTransform.localPosition;
			// While the player is in a car, the car exit point's world position is saved instead,
			// so loading puts the player at that point.
			if (_player.WorldInteractionController.CarController != null)
			{
				playerPosition = _player.WorldInteractionController.CarController.ExitPoint.transform.position;
			}
			saveModel.Position = playerPosition;
			saveModel.Rotation = _player.CachedTransform.localEulerAngles;

			int deltaSecondsTime;
			var finishTime = DateTime.Now;
			var diffTime = finishTime.Subtract(_player.PlayerStatsController.StartGameTime);
			deltaSecondsTime = (int)diffTime.TotalSeconds;
			// Session time is added here and StartGameTime is reset below, so repeated saves don't
			// count time twice. A session started at 10:00 adds 300 seconds when saved at 10:05,
			// and a later save at 10:07 adds 120.
			_player.PlayerStatsController.TotalSecondsPlayed += deltaSecondsTime;
			saveModel.TotalSecondsPlayed = _player.PlayerStatsController.TotalSecondsPlayed;

            _player.PlayerStatsController.StartGameTime = DateTime.Now;

			saveModel.LastAirDropDay = _player.PlayerStatsController.LastAirDropDay;
			saveModel.InBunker = _player.PlayerMovementController.InBunker;

			// Save keys are lowercase while the controller's keys are capitalized;
			// RestoreDataFromSaveModel maps them back the same way.
			saveModel.Stats = new Dictionary<string, float>
			{
				{"health", _player.PlayerStatsController.Stats["Health"].CurrentValue },
				{"hunger", _player.PlayerStatsController.Stats["Hunger"].CurrentValue },
				{"thirst", _player.PlayerStatsController.Stats["Thirst"].CurrentValue },
				{"infection", _player.PlayerStatsController.Stats["Infection"].CurrentValue }
			};

			saveModel.Skills = new Dictionary<string, float>
			{
				{"Strength", _player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue},
				{"Agility", _player.PlayerStatsController.Skills.UpgradableStats["Agility"].CurrentValue },
				{"Luck", _player.PlayerStatsController.Skills.UpgradableStats["Luck"].CurrentValue },
				{"Medical", _player.PlayerStatsController.Skills.UpgradableStats["Medical"].CurrentValue },
				{"Craft", _player.PlayerStatsController.Skills.UpgradableStats["Craft"].CurrentValue },
				{"Electronics", _player.PlayerStatsController.Skills.UpgradableStats["Electronics"].CurrentValue },
				{"Mechanics", _player.PlayerStatsController.Skills.UpgradableStats["Mechanics"].CurrentValue },
				{"Farming", _player.PlayerStatsController.Skills.UpgradableStats["Farming"].CurrentValue }
			};

			// Always created, even with no craft running. An empty ItemName then marks that
			// nothing runs, and that is what the restore checks.
			saveModel.CurrentCraft = new CurrentCraftSaveModel();
			if (_player.CraftController.CurrentCraft != null)
			{
				saveModel.CurrentCraft.ItemName = _player.CraftController.CurrentCraft.ItemName;
				saveModel.CurrentCraft.ItemAmount = _player.CraftController.CurrentCraft.ItemAmount;
				// Saved in the round-trip format of the invariant culture and read back the same
				// way, so a save loads under any culture.
				saveModel.CurrentCraft.StartCraftTime = _player.CraftController.CurrentCraft.StartTime.ToString("o", CultureInfo.InvariantCulture);
			}
			saveModel.PlayerInventory = _player.InventoryController.PlayerInventory.GetModel();

			saveModel.LearnedBlueprints = new ListItemBaseSaveModel(_player.PlayerStatsController.BlueprintsData.LearnedBlueprints);
			saveModel.Quests = _gameManager.QuestManager.GetModel();

            return saveModel;
		}

		public void RestoreDataFromSaveModel(PlayerSaveModel saveModel)
		{
			TimeSpan timeSpan;

			// Real time since the saved logout; it feeds both TimeDiffSinceLastLogin and the
			// energy refresh below.
			timeSpan = DateTime.Now.Subtract(saveModel.LogoutTs);
            _player.PlayerStatsController.TimeDiffSinceLastLogin = timeSpan;
			// The session clock restarts at load, so the next GetModel counts only time played
			// after it.
			_player.PlayerStatsController.StartGameTime = DateTime.Now;
			_player.PlayerStatsController.TotalSecondsPlayed = saveModel.TotalSecondsPlayed;
			// Counts whole cycles played. For example, 3000 saved seconds with a 1200-second cycle
			// give floor(2.5) = 2 days.
			_player.PlayerStatsController.TotalInGameDays = Mathf.FloorToInt((float)saveModel.TotalSecondsPlayed / _gameManager.LevelManager.WorldController.GameTimeController.GetFullCycleTime());

            _player.CachedTransform.localPosition = saveModel.Position;
			// The movement controller turns the body to its spawn yaw, which the body still has, plus RotationX.
			_player.PlayerMovementController.RotationX = saveModel.Rotation.y - _player.CachedTransform.localEulerAngles.y;
			// Set only after RotationX is worked out, because that subtraction needs the body's
			// yaw before the saved one replaces it. For example, a current yaw of 90 and a saved
			// yaw of 135 give RotationX 45.
			_player.CachedTransform.localEulerAngles = saveModel.Rotation;
			_player.PlayerMovementController.InBunker = saveModel.InBunker;
			// The global light is off in the bunker and on elsewhere. ScreenEffects must already
			// be set by InitializeScreenEffectsController.
			_player.PlayerCameraFxController.ScreenEffects.GlobalLight.SetActive(!saveModel.InBunker);
			_player.PlayerMovementController.ResetPrevPosition();

			// The four stats are read without key checks, so each must be in the save. Skills
			// below are checked one by one, and a missing skill keeps its current value.
			_player.PlayerStatsController.Stats["Health"].CurrentValue = saveModel.Stats["health"];
			_player.PlayerStatsController.Stats["Hunger"].CurrentValue = saveModel.Stats["hunger"];
			_player.PlayerStatsController.Stats["Thirst"].CurrentValue = saveModel.Stats["thirst"];
			_player.PlayerStatsController.Stats["Infection"].CurrentValue = saveModel.Stats["infection"];
			if (saveModel.Skills.ContainsKey("Strength"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue = saveModel.Skills["Strength"];
			}
			if (saveModel.Skills.ContainsKey("Agility"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Agility"].CurrentValue = saveModel.Skills["Agility"];
			}
			if (saveModel.Skills.ContainsKey("Luck"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Luck"].CurrentValue = saveModel.Skills["Luck"];
			}
			if (saveModel.Skills.ContainsKey("Medical"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Medical"].CurrentValue = saveModel.Skills["Medical"];
			}
			if (saveModel.Skills.ContainsKey("Craft"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Craft"].CurrentValue = saveModel.Skills["Craft"];
			}
			if (saveModel.Skills.ContainsKey("Electronics"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Electronics"].CurrentValue = saveModel.Skills["Electronics"];
			}
			if (saveModel.Skills.ContainsKey("Mechanics"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Mechanics"].CurrentValue = saveModel.Skills["Mechanics"];
			}
			if (saveModel.Skills.ContainsKey("Farming"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Farming"].CurrentValue = saveModel.Skills["Farming"];
			}

			// Gets the real time since logout together with the saved bed flag.
			_player.PlayerStatsController.RefreshPlayerEnergy(timeSpan, saveModel.OnBed);

			// Slots are walked by the saved SlotAmount and indexed into the live inventory. A
			// saved empty slot leaves the live slot as it is.
			for (int i = 0; i < saveModel.PlayerInventory.BagInventorySaveModel.SlotAmount; i++)
			{
				var holderModel = saveModel.PlayerInventory.BagInventorySaveModel.Slots[i].PlacedItem;
				if (holderModel != null)
				{
					_player.InventoryController.PlayerInventory.BagInventory.Slots[i].PlacedItem = ItemHolderFactory.GetItem(holderModel);
				}
			}
			for (int i = 0; i < saveModel.PlayerInventory.QuickSlotsInventorySaveModel.SlotAmount; i++)
			{
				var holderModel = saveModel.PlayerInventory.QuickSlotsInventorySaveModel.Slots[i].PlacedItem;
				if (holderModel != null)
				{
					_player.InventoryController.PlayerInventory.QuickSlots.Slots[i].PlacedItem = ItemHolderFactory.GetItem(holderModel);
				}
			}
			for (int i = 0; i < saveModel.PlayerInventory.EquipmentInventorySaveModel.SlotAmount; i++)
			{
				var holderModel = saveModel.PlayerInventory.EquipmentInventorySaveModel.Slots[i].PlacedItem;
				if (holderModel != null)
				{
					_player.InventoryController.PlayerInventory.EquipmentInventory.Slots[i].PlacedItem = ItemHolderFactory.GetItem(holderModel);
				}
			}

			// Each inventory is notified once, after all of its slots are filled.
			_player.InventoryController.PlayerInventory.BagInventory.NotifyInventoryChanged();
			_player.InventoryController.PlayerInventory.QuickSlots.NotifyInventoryChanged();
			_player.InventoryController.PlayerInventory.EquipmentInventory.NotifyInventoryChanged();

			// Only a saved craft with a name is resumed, at the default speed factor; the start
			// time is parsed back with the same culture and round-trip kind it was written with.
			if (!string.IsNullOrEmpty(saveModel.CurrentCraft.ItemName))
			{
				_player.CraftController.ResumeOldCraft(saveModel.CurrentCraft.ItemName,
				saveModel.CurrentCraft.ItemAmount, DateTime.Parse(saveModel.CurrentCraft.StartCraftTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
			}

			List<string> learnedBlueprintNames = new List<string>();
			// A save without blueprints gives an empty list, so the learned blueprints are still
			// set, to none.
			if (saveModel.LearnedBlueprints != null && saveModel.LearnedBlueprints.Items != null)
			{
				foreach (var item in saveModel.LearnedBlueprints.Items)
                {
                    learnedBlueprintNames.Add(item.ItemName);
                }
            }

			_player.PlayerStatsController.BlueprintsData.SetLearnedBlueprints(learnedBlueprintNames);
			// The craft panel gets the same names, wrapped in a save model.
			_player.PlayerUiController.GameScreenView.CraftPanel.AddLearnedItems(new ListItemBaseSaveModel(learnedBlueprintNames));
            _gameManager.QuestManager.SetModel(saveModel.Quests);
        }
	}
}
