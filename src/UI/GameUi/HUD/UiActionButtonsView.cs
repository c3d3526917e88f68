using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Use, pick-up and attack buttons of the HUD.
    /// </summary>
    public class UiActionButtonsView : MonoBehaviour
    {
        public ButtonController UseButton;

        public GetItemButtonController GetItemFromGroundButton;

        public GameObject AttackButton;
    }
}
