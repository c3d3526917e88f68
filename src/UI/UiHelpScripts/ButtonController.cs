using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// HUD button sprites: the background tinted by mode, the fill showing a hold.
    /// </summary>
    public class ButtonController : MonoBehaviour
    {
        public UISprite BackgroundSprite;

        public UISprite FillSprite;
    }
}
