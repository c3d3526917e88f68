using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// Small helpers for the UI and the input.
    /// </summary>
    public static class GameHelper
    {
        /// <summary>
        /// Sizes the sprite to width x height; every caller passes a square.
        /// </summary>
        public static void SetSpriteSizeByHeight(UISprite sprite, int width, int height)
        {
            sprite.SetDimensions(width, height);
        }

        public static float ConstrainToPlusMinusOne(float value)
        {
            return Mathf.Clamp(value, -1f, 1f);
        }
    }
}
