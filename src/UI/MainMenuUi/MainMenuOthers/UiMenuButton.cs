using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
        /// <summary>
        /// Menu button; taps reach it through UIEventListener on its game object.
        /// </summary>
        public class UiMenuButton : MonoBehaviour
        {
        }
}
