/*
 * Resizes the icon sprite through GameHelper.SetSpriteSizeByHeight with 90 and 90 every time the
 * button object becomes enabled.
 */
using Assets.Scripts.UI.UiHelpScripts;

using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class GetItemButtonController : MonoBehaviour
    {
        public UISprite IconSprite;

        private void OnEnable()
        {
            GameHelper.SetSpriteSizeByHeight(IconSprite,90,90);
        }
    }
}
