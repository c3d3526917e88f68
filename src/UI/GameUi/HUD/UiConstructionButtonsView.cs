/*
 * Wires the construction HUD buttons to the player's equipment controller and keeps the grid
 * button's tint in step with a local grid flag. Plus, minus and rotate clicks are forwarded as
 * they are. The grid click flips the flag, reports the new value and retints the button. Other
 * code shows or hides the plus/minus pair and the grid button without touching the flag.
 */
using Assets.Scripts.UI.UiHelpScripts;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiConstructionButtonsView : UiBaseWidget
    {
        public UnityEngine.GameObject MinusButton;

        public UnityEngine.GameObject PlusButton;

        public UnityEngine.GameObject RotateItemButton;

        public UnityEngine.GameObject GridButton;

        private UnityEngine.Color _gridActive;

        private UnityEngine.Color _gridInactive;

        private bool _gridMode;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(PlusButton).onClick += PlusButtonClicked;
            UIEventListener.Get(MinusButton).onClick += MinusButtonClicked;
            UIEventListener.Get(RotateItemButton).onClick += RotateItemButtonClicked;
            UIEventListener.Get(GridButton).onClick += GridButtonClicked;

            // Grid mode starts on, so the button starts with the active tint; the equipment
            // controller is not told this starting value here.
            _gridMode = true;
            _gridInactive = new UnityEngine.Color(0.2784314f, 0.81960785f, 1f, 0.39215687f);
            _gridActive = new UnityEngine.Color(1f, 0.15686275f, 0.15686275f, 0.39215687f);

            GridButton.GetComponent<ButtonController>().BackgroundSprite.color = _gridMode ? _gridActive : _gridInactive;
        }

        public void EnablePlusMinusButton()
        {
            PlusButton.SetActive(true);
            MinusButton.SetActive(true);
        }

        public void DisalbePlusMinusButton()
        {
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
        }

        /// <summary>
        /// Only shows or hides the button; the grid flag and the tint keep their last values.
        /// </summary>
        public void SetGridState(bool isEnabled)
        {
            GridButton.SetActive(isEnabled);
        }

        private void PlusButtonClicked(UnityEngine.GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.PlusClicked();
        }

        private void MinusButtonClicked(UnityEngine.GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.MinusClicked();
        }

        private void RotateItemButtonClicked(UnityEngine.GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.RotateClicked();
        }

        private void GridButtonClicked(UnityEngine.GameObject go)
        {
            // The flag flips before the call, so the controller receives the state the player just
            // switched to, and the tint below matches it.
            _gridMode = !_gridMode;
            GameManager.LevelManager.Player.PlayerEquipmentController.GridClicked(_gridMode);
            GridButton.GetComponent<ButtonController>().BackgroundSprite.color = _gridMode ? _gridActive : _gridInactive;
        }
    }

}
