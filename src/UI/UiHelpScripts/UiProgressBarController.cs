using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// Progress bar with an optional localized caption; setting an amount shows it.
    /// </summary>
    public class UiProgressBarController : MonoBehaviour
    {
        public UISprite FillSprite;
        public UILabel TextLabel;

        public void SetFillAmount(float fillAmount)
        {
            gameObject.SetActive(true);
            FillSprite.fillAmount = fillAmount;
        }

        public void SetFillAmount(float fillAmount, string textKey)
        {
            SetFillAmount(fillAmount);
            TextLabel.text = Localization.Get(textKey);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
