/*
 * Tutorial variant of the craft-item task that walks the player through crafting with a hint
 * widget. StartTask puts the hint over the craft mode button, subscribes to five craft-panel
 * topics, opens the tutorial dialog and tops up the inventory so the recipe can be crafted. Each
 * later message moves or resizes the hint to the next control: the category list when the panel
 * opens, the item list after a category is chosen, the start button after an item is chosen, and
 * hides it once crafting starts or the panel closes. The tutorial panel's depth is raised while
 * the craft panel is open and lowered again when it closes.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using System;
    using Controllers.InventoryData;
    using EventBus;
    using EventBus.Messages;
    using Interfaces;
    using static Models.FactoryManager;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.QuestSystem.Tutorial;
    using UnityEngine;

    public class CraftItemTutorialTask : CraftItemTask
    {
        /// <summary>
        /// Tutorial dialog opened on start.
        /// </summary>
        private TutorialCountdownDialog _dialog;

        /// <summary>
        /// UIWidget of the hint, used to move and resize it.
        /// </summary>
        private UIWidget _hintPanelWidget;
        /// <summary>
        /// The pulsing hint widget itself, used to show and hide it.
        /// </summary>
        private PulseTutorialWidget _hintPanel;
        public CraftItemTutorialTask(string id, string targetItem, int targetCount) : base(id, targetItem, targetCount)
        {
            TaskType = QuestTasksTypes.CraftItemTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            _hintPanel = GameManager.QuestManager.TutorialPanel.CraftItemTutorialWidget;
            _hintPanelWidget = _hintPanel.GetComponent<UIWidget>();
        
            // Low depth while the craft panel is closed; message handlers raise it to 399 so the
            // hint draws over the open craft panel.
            GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
        
            GameManager.QuestManager.TutorialPanel.CraftItemTutorialWidget.Show();
            _hintPanelWidget.transform.position = GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ModeButtons.CraftButton.transform.position;

            EventBus.Instance.Subscribe(Topic.OnOpenCraftPanel, this);
            EventBus.Instance.Subscribe(Topic.OnCloseCraftPanel, this);
            EventBus.Instance.Subscribe(Topic.OnSelectCraftCategoty, this);
            EventBus.Instance.Subscribe(Topic.OnSelectCraftItem, this);
            EventBus.Instance.Subscribe(Topic.OnCraftItemStarted, this);

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }

            // Runs last, after the base task has started and TargetItem is available from it.
            AddRecouresIfNotEnough();
        }

        /// <summary>
        /// Adds only the shortfall of each recipe ingredient, so the player can always finish the
        /// craft. Example: recipe needs 3 wood and the player has 1, so 2 are added; with 5 wood
        /// needAmount is -2 and nothing is added.
        /// </summary>
        private void AddRecouresIfNotEnough()
        {
            PlayerInventory inventory = GameManager.LevelManager.Player.InventoryController.PlayerInventory;
            foreach (var ingredient in TargetItem.Recipe)
            {
                int amount = inventory.GetAmountResourceByName(ingredient.Key);
                int needAmount = ingredient.Value - amount;
                if (needAmount > 0)
                {
                    inventory.AddItemPack(ItemBasePool.GetItem(ingredient.Key), needAmount);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the same five topics subscribed in StartTask; Clear does the same
        /// without calling the base completion.
        /// </summary>
        public override void CompleteTask()
        {
            base.CompleteTask();
            EventBus.Instance.Unsubscribe(Topic.OnOpenCraftPanel, this);
            EventBus.Instance.Unsubscribe(Topic.OnCloseCraftPanel, this);
            EventBus.Instance.Unsubscribe(Topic.OnSelectCraftCategoty, this);
            EventBus.Instance.Unsubscribe(Topic.OnSelectCraftItem, this);
            EventBus.Instance.Unsubscribe(Topic.OnCraftItemStarted, this);
        }

        public override void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            base.ReceiveMessage(baseMessage);
            if (baseMessage.MessageType == Topic.OnOpenCraftPanel)
            {
                // Shows the hint again if the player closed and reopened the craft panel after it
                // was hidden.
                if(_hintPanel.IsShowing==false) _hintPanel.Show();
                GameManager.QuestManager.TutorialPanel.Panel.depth = 399;
                // Fixed local coordinates inside the craft panel layout; they must be changed if
                // that layout moves.
                _hintPanelWidget.transform.localPosition = new Vector3(-422, 379, 0);
                _hintPanelWidget.SetDimensions(160, 160);

            }
            else if (baseMessage.MessageType == Topic.OnSelectCraftCategoty)
            {
                GameManager.QuestManager.TutorialPanel.Panel.depth = 399;
                _hintPanelWidget.transform.localPosition = new Vector3(-711, 227, 0);
                _hintPanelWidget.SetDimensions(238, 238);
            }
            else if (baseMessage.MessageType == Topic.OnSelectCraftItem)
            {
                GameManager.QuestManager.TutorialPanel.Panel.depth = 399;
                _hintPanelWidget.SetDimensions(650, 154);
                // Uses the start button's world position, so it follows that button wherever the
                // description view places it.
                _hintPanelWidget.transform.position = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CraftPanel.CraftDescriptionView.StartCraftButton.transform.position;
            }
            else if (baseMessage.MessageType == Topic.OnCraftItemStarted)
            {
                // Depth stays raised because the craft panel is still open; only the hint is
                // hidden.
                GameManager.QuestManager.TutorialPanel.Panel.depth = 399;
                GameManager.QuestManager.TutorialPanel.CraftItemTutorialWidget.Hide();
            }
            else if (baseMessage.MessageType == Topic.OnCloseCraftPanel)
            {
                // Panel closed, so depth goes back to its low value and the hint is hidden until
                // the panel opens again.
                GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
                GameManager.QuestManager.TutorialPanel.CraftItemTutorialWidget.Hide();
            }
        }

        public override void Clear()
        {
            EventBus.Instance.Unsubscribe(Topic.OnOpenCraftPanel, this);
            EventBus.Instance.Unsubscribe(Topic.OnCloseCraftPanel, this);
            EventBus.Instance.Unsubscribe(Topic.OnSelectCraftCategoty, this);
            EventBus.Instance.Unsubscribe(Topic.OnSelectCraftItem, this);
            EventBus.Instance.Unsubscribe(Topic.OnCraftItemStarted, this);
        }
    }
}
