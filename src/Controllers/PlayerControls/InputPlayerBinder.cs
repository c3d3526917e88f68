using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Click handlers of the HUD buttons, bound by the HUD views.
    /// </summary>
    public class InputPlayerBinder
    {
        private PlayerViewController _player;

        public InputPlayerBinder(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
        }

        public void ReloadButtonClicked(GameObject go)
        {
            _player.PlayerEquipmentController.ReloadClicked();
        }

        public void AutoAimButtonClicked(GameObject go)
        {
            bool newMode = !_player.WorldInteractionController.AutoAimMode;
            _player.SetAutoAimMode(newMode);
            EventBus.Instance.Publish(Topic.OnSetAutoAimMode, new AutoAimModeMessage(newMode));
        }

        public void InventoryButtonClicked(GameObject go)
        {
            throw new System.NotImplementedException();
        }

        public void CraftButtonClicked(GameObject go)
        {
            throw new System.NotImplementedException();
        }
    }
}
