using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Base of the controllers of held items. PlayerEquipmentController keeps one of each and
    /// sends the player's input to the current one.
    /// </summary>
    public abstract class BaseItemController : MonoBehaviour
    {
        public ItemHolder SelectedItem { get; protected set; }
        public GameManager GameManager { get; private set; }
        public BaseHandsController HandsController { get; private set; }

        protected PlayerViewController Player
        {
            get { return GameManager.LevelManager.Player; }
        }

        protected Camera PlayerCamera
        {
            get { return Player.PlayerCameraFxController.PlayerCamera; }
        }

        public void Initialize(GameManager gameManager, BaseHandsController handsController)
        {
            GameManager = gameManager;
            HandsController = handsController;
            OnControllerInitialize();
        }

        /// <summary>
        /// Shows the hands rig and takes the item; null means nothing in hand.
        /// </summary>
        public void ItemWasSelected(ItemHolder itemHolder)
        {
            SelectedItem = itemHolder;
            HandsController.gameObject.SetActive(true);
            OnControllerEnable();
            if (itemHolder != null)
            {
                OnItemWasSelected(itemHolder);
            }
        }

        /// <summary>
        /// Hides the hands rig and destroys the object held in it.
        /// </summary>
        public void DisableController()
        {
            OnControllerDisable();
            if (HandsController.InstantiatedWeapon != null)
            {
                Destroy(HandsController.InstantiatedWeapon);
                HandsController.InstantiatedWeapon = null;
            }
            HandsController.gameObject.SetActive(false);
        }

        public void EnableController()
        {
            ItemWasSelected(SelectedItem);
        }

        /// <summary>
        /// Uses up amount of the held stack; an empty stack empties the hands.
        /// </summary>
        protected void ReduceItemAmount(int amount)
        {
            SelectedItem.Amount -= amount;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
            if (SelectedItem.Amount <= 0)
            {
                Player.PlayerEquipmentController.SetEmptyHands();
            }
        }

        protected virtual void OnControllerInitialize()
        {
        }

        protected virtual void OnControllerEnable()
        {
        }

        protected virtual void OnControllerDisable()
        {
        }

        protected virtual void OnItemWasSelected(ItemHolder itemHolder)
        {
        }

        public virtual void AttackClicked()
        {
        }

        public virtual void ReloadClicked()
        {
        }

        public virtual void PlusClicked()
        {
        }

        public virtual void MinusClicked()
        {
        }

        public virtual void RotateClicked()
        {
        }

        public virtual void GridClicked(bool state)
        {
        }

        public virtual void ShowItemMenuClicked()
        {
        }

        public virtual void ReloadFinished()
        {
        }

        public virtual void ManualUpdate(float deltaTime)
        {
        }
    }
}
