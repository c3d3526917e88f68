/*
 * Writes the current game version, prefixed with V, into a label once when the object starts.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
        public class UiGameVersionLabel : MonoBehaviour
        {
                public UILabel VersionLabel;

                private void Start()
                {
                        VersionLabel.text = "V" + GameVersionInfo.CurrentVersion;
                }
        }
}
