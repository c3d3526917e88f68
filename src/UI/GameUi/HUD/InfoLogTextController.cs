using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Log lines shown at the screen centre; a line is cleared after ShowTime seconds.
    /// </summary>
    public class InfoLogTextController : MonoBehaviour
    {
        public UILabel TextLabel;
        public float ShowTime = 3f;

        public void ShowText(string text)
        {
            TextLabel.text = text;
            StopAllCoroutines();
            StartCoroutine(HideText());
        }

        private IEnumerator HideText()
        {
            yield return new WaitForSeconds(ShowTime);
            TextLabel.text = string.Empty;
        }
    }
}
