/*
 * Extends the base place-item task with on-screen guidance for placing a campfire. On start it
 * highlights the inventory button and subscribes to the inventory open, inventory close and
 * quick-slot use topics; each message goes to the base handler first. Opening the inventory raises
 * the tutorial panel's depth and points one highlight at the bag's campfire slot and another at a
 * free quick slot. ManualUpdate then makes the first highlight follow the slot for a few frames.
 * Closing the inventory and using a campfire from a quick slot each show a follow-up dialog, and
 * completion hides the second highlight.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    public class PlaceItemTutorialTask : PlaceItemTask, ISubscriber
    {
        private TutorialCountdownDialog _dialog;
        private UIWidget _panelWidget;
        private UIWidget _panelWidget2;
        private InventorySlotViewController _inventorySlotView;
        /// <summary>
        /// Counts frames spent following the campfire slot; reset to 0 on each inventory open.
        /// </summary>
        private int _followedFrame;
        /// <summary>
        /// Last frame index that still follows: with 3, frames 0 to 3 give four position updates,
        /// and the fifth call stops tracking.
        /// </summary>
        private int _lastFollowedFrame = 3;

        public PlaceItemTutorialTask(string id, string item, int targetCount) : base(id, item, targetCount)
        {
            TaskId = id;
            TaskType = Interfaces.QuestTasksTypes.PlaceItemTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            _panelWidget = this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget.GetComponent<UIWidget>();
            _panelWidget2 = this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget2.GetComponent<UIWidget>();
            // Depth is 1 while the inventory is closed; the open handler raises it to 399, and the
            // close and quick-slot handlers set it back to 1.
            this.GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
            _panelWidget.transform.position = this.GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ModeButtons.InventoryButton.transform.position;

            EventBus.EventBus.Instance.Subscribe(Topic.OnOpenInventory, this);
            EventBus.EventBus.Instance.Subscribe(Topic.OnCloseInventory, this);
            EventBus.EventBus.Instance.Subscribe(Topic.OnUseItemFromQuickSlot, this);
            _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }
        }

        public override void ManualUpdate()
        {
            if (_followedFrame <= _lastFollowedFrame)
            {
                // The slot view comes from the open handler, which enables tracking only after
                // finding the campfire slot.
                _panelWidget.transform.position = _inventorySlotView.Root.transform.position;
                _followedFrame++;
            }
            else
            {
                IsTrackingNow = false;
            }
        }

        public override void CompleteTask()
        {
            // Base completion runs first; the three unsubscriptions and the hide run on every
            // call, whatever the base does.
            base.CompleteTask();
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnOpenInventory, this);
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnCloseInventory, this);
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnUseItemFromQuickSlot, this);

            this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget2.Hide();
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // The base task sees every message first, then the tutorial guidance reacts.
            base.ReceiveMessage(baseMessage);
            if (baseMessage.MessageType == Topic.OnOpenInventory)
            {
                this.GameManager.QuestManager.TutorialPanel.Panel.depth = 399;
                _inventorySlotView = this.GameManager.LevelManager.Player.PlayerUiController.GameScreenView
                    .PlayerPanel.BagInventorySlotsPanel.GetSlotViewByItemName("campfire");
                // Without a campfire in the bag nothing is highlighted, and the depth stays at 399
                // until the inventory closes.
                if (_inventorySlotView == null) return;
                var quickSlot = this.GameManager.LevelManager.Player.PlayerUiController
                    .GameScreenView.QuickSlotsPanel.GetFreeSlotView();
                // With no free quick slot, neither highlight is shown for this open.
                if (quickSlot != null)
                {
                    _panelWidget.SetDimensions(196, 196);
                    // The close hides the backpack highlight and each open follows the slot anew.
                    if (!this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget.IsShowing)
                        this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget.Show();
                    // Restarting the counter lets ManualUpdate follow the slot for four frames
                    // after each open.
                    _followedFrame = 0;
                    IsTrackingNow = true;
                    this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget2.Show();
                    _panelWidget2.SetDimensions(196, 196);
                    _panelWidget2.transform.position = quickSlot.transform.position;
                }
            }
            else if (baseMessage.MessageType == Topic.OnCloseInventory)
            {
                this.GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
                _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
                if (_dialog != null)
                {
                    _dialog.SetData(Localization.Get("ui_tutorial_install_campfire_title"), 
                        Localization.Get("ui_tutorial_install_campfire_1"));
                }
                // Only the first highlight is hidden; the second stays on its quick slot.
                this.GameManager.QuestManager.TutorialPanel.PlaceItemTutorialWidget.Hide();
            }
            else if (baseMessage.MessageType == Topic.OnUseItemFromQuickSlot)
            {
                var message = baseMessage as UseItemFromQuickSlotMessage;
                if(message == null)return;
                this.GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
                // Contains matches any item name that includes the substring, not only an exact
                // campfire name.
                if (message.ItemName.Contains("campfire"))
                {
                    _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
                    if (_dialog != null)
                    {
                        _dialog.SetData(Localization.Get("ui_tutorial_install_campfire_title"), 
                            Localization.Get("ui_tutorial_install_campfire_2"));
                    }
                    // After the campfire is used from the quick slot, the second highlight moves
                    // to the attack button.
                    _panelWidget2.transform.position = this.GameManager.LevelManager.Player.PlayerUiController
                        .GameScreenView.ActionButtons.AttackButton.transform.position;
                }
            }
        }

        public override void Clear()
        {
            // Drops the subscriptions without completing the task or hiding the highlights.
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnOpenInventory, this);
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnCloseInventory, this);
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnUseItemFromQuickSlot, this);
        }
    }
}
