/*
 * Runs at most one craft at a time. CanStartCraft checks for a running craft, a needed workbench
 * and the recipe resources; StartNewCraft then takes the resources and announces the start on the
 * event bus. ManualUpdate advances the craft each tick until progress reaches 1, when the items go
 * to the inventory or, if they don't fit, to the drop place. Entering or leaving a workbench
 * switches the running craft's speed factor between 3 and 1. Cancelling refunds the resources, and
 * skipping costs game money.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models;
using Assets.Scripts.Models.CraftModels;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    using static Assets.Scripts.Models.FactoryManager;
	/// <summary>
	/// Returned by CanStartCraft, where the checks run in the same order as these values, so the
	/// first failing one wins.
	/// </summary>
	public enum TryToStartCraftState { Ok, HasCurrentCraft, NeedWorkbench, NotEnoughResources }

	public class PlayerCraftController
    {
        /// <summary>
        /// Null when nothing is being crafted; each public method here that reads it checks for
        /// null first.
        /// </summary>
        public CurrentCraft CurrentCraft;
        
        public WorkbenchController CurrentWorkbench { get; private set; }

        private GameManager _gameManager;
        private PlayerViewController _player;

        private const float WORKBENCH_CRAFT_TIME_MULTIPLIER = 3f;
        private const float STANDART_CRAFT_TIME_MULTIPLIER = 1f;

        public PlayerCraftController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
        }

		public void StartNewCraft(ItemBase item, int amountItems)
		{
			if (CanStartCraft(item, amountItems) != TryToStartCraftState.Ok)
			{
				return;
			}

			CurrentCraft = new CurrentCraft();
            // The craft is set up from the item's first name, not from the item object.
            CurrentCraft.SetData(item.Names[0], amountItems);

			if (CurrentWorkbench != null)
			{
				// A craft started at a workbench gets factor 3 at once; otherwise it keeps
				// whatever CurrentCraft starts with.
				CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
			}

			// Resources are removed only after every check has passed, so a refused start costs
			// nothing.
			PayCraftPrice();
			OnCraftStarted();
		}

		/// <summary>
		/// Restores a saved craft without taking resources or publishing a start. The save loader
		/// passes no factor, so a resumed craft runs at 1 until a workbench is set.
		/// </summary>
		public void ResumeOldCraft(string itemName, int amount, DateTime startTime, float speedCoeff = STANDART_CRAFT_TIME_MULTIPLIER)
		{
			CurrentCraft = new CurrentCraft();
			CurrentCraft.SetData(itemName, amount);
			CurrentCraft.SetStartTime(startTime, speedCoeff);
		}

		public void CancelCraft()
		{
			if (CurrentCraft != null)
			{
				// Refunds the full recipe times the amount, whatever progress was made, and
				// publishes no event.
				foreach (var res in CurrentCraft.Item.Recipe)
				{
					_player.InventoryController.PlayerInventory.AddItem(res.Key, res.Value * CurrentCraft.ItemAmount);
				}
				CurrentCraft = null;
			}
        }

		public void SkipCraft()
		{
			if (CurrentCraft != null)
			{
				// If PayPrice returns false, the craft continues unchanged.
				var isPayed = _gameManager.GameMoney.PayPrice(CurrentCraft.GetSkipPrice());
				if (isPayed)
				{
					CurrentCraft.SkipTimeFull();
				}
			}
		} 

		public virtual TryToStartCraftState CanStartCraft(ItemBase item, int amountItems)
		{
			if (CurrentCraft != null)
			{
				return TryToStartCraftState.HasCurrentCraft;
			}
			if (item.NeedWorkbench && CurrentWorkbench == null)
			{
				return TryToStartCraftState.NeedWorkbench;
			}
			// An item with a null or empty recipe passes this check.
			if (item.Recipe != null && item.Recipe.Count > 0)
			{
				foreach (var res in item.Recipe)
				{
					int resAmount = _player.InventoryController.PlayerInventory.GetAmountResourceByName(res.Key);
					// The need is rounded up. A recipe value of 2 for 3 items needs 6, so the
					// check fails if the inventory holds 5.
					if (resAmount < Mathf.CeilToInt(res.Value * amountItems))
					{
						return TryToStartCraftState.NotEnoughResources;
					}
				}
			}

			return TryToStartCraftState.Ok;
		}

		private void OnCraftStarted()
		{
			EventBus.Instance.Publish(Topic.OnCraftItemStarted, new CraftItemMessage(Topic.OnCraftItemStarted,
				CurrentCraft.Item.Names[0], CurrentCraft.ItemAmount));
		}

		private void OnCraftFinished()
		{
			// AddItemPack returns how many items didn't fit; those are created at the drop place
			// at Vector3.zero.
			var surplus = _player.InventoryController.PlayerInventory.AddItemPack(CurrentCraft.Item, CurrentCraft.ItemAmount);
			if (surplus > 0)
			{
				// With 5 crafted and room for 3, a stackable item drops as one holder of 2 and an
				// unstackable one as two holders of 1.
				if (CurrentCraft.Item.IsStackable)
				{
					_player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(
						ItemHolderFactory.CreateItemHolder(CurrentCraft.Item, surplus, 1f), Vector3.zero);
				}
				else
				{
					for (int i = 0; i < surplus; i++)
					{
						_player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(
							ItemHolderFactory.CreateItemHolder(CurrentCraft.Item, 1, 1f), Vector3.zero);
					}
				}
			}

            // Achievements follow the item's names: planks add the crafted amount, and a well
            // unlocks its achievement.
            if (CurrentCraft.Item.Names.Contains("Wood Plank"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Workman, CurrentCraft.ItemAmount);
            }
            else if (CurrentCraft.Item.Names.Contains("Well"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Watermage);
            }

            EventBus.Instance.Publish(Topic.OnCraftItemFinished, new CraftItemMessage(Topic.OnCraftItemFinished,
				CurrentCraft.Item.Names[0], CurrentCraft.ItemAmount));

			_player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
			_player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
			// Cleared last, because every step above reads CurrentCraft.
			CurrentCraft = null;
		}

		private void PayCraftPrice()
		{
			foreach (var res in CurrentCraft.Item.Recipe)
			{
				// Each resource is looked up as an item by name and removed in units of recipe
				// value × amount.
				_player.InventoryController.PlayerInventory.RemoveAmountResource(ItemBasePool.GetItem(res.Key), res.Value * CurrentCraft.ItemAmount);
			}
			_player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
			_player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
		}

		public void ManualUpdate(float deltaTime)
		{
			if (CurrentCraft != null)
			{
				CurrentCraft.Update(deltaTime);
				// Completion is checked right after the update, so a craft finishes in the same
				// tick its progress reaches 1.
				if (CurrentCraft.GetTotalProgress() >= 1f)
				{
					OnCraftFinished();
				}
			}
		}

		public void SetWorkbench(WorkbenchController workbenchController)
		{
			// While one workbench is set, any other is ignored; only UnsetWorkbench with the same
			// instance frees the slot.
			if (CurrentWorkbench == null)
			{
				CurrentWorkbench = workbenchController;
				_player.PlayerUiController.EnableWorkbenchMarker(true);
				if (CurrentCraft != null)
				{
					CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
				}
			}
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
			// Leaving a workbench that is not the current one changes nothing.
			if (CurrentWorkbench == workbenchController)
			{
				CurrentWorkbench = null;
				_player.PlayerUiController.EnableWorkbenchMarker(false);
				if (CurrentCraft != null)
				{
					CurrentCraft.SpeedCoeff = STANDART_CRAFT_TIME_MULTIPLIER;
				}
			}
		}
	}
}
