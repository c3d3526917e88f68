using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Log lines shown at the screen centre.
    /// </summary>
    public class InfoLogTextController : MonoBehaviour
    {
        public void ShowText(string text)
        {
            throw new System.NotImplementedException();
        }
    }
}
