/*
 * Message dialog whose title and body are filled from its arguments each time it is shown; its
 * close button closes it.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
        /// <summary>
        /// Message dialog. Args: "title" and "text" are localization keys, "localizedText" is shown as is.
        /// </summary>
        public class UiWarningDialogView : UiBaseDialogView
        {
                public UILabel TitleLabel;
                public UILabel TextLabel;
                public GameObject CloseButton;

                protected override void OnInitialize()
                {
                        // Assigning with = replaces any click handler already on the button
                        // instead of adding another.
                        UIEventListener.Get(CloseButton).onClick = CloseButtonClicked;
                }

                protected override void OnShow()
                {
                        // Args must hold "title" on every show. A missing key throws
                        // KeyNotFoundException, and null Args throws NullReferenceException.
                        TitleLabel.text = Localization.Get((string) Args["title"]);
                        // When "localizedText" is present it is used and "text" is never read, so
                        // "text" may then be absent.
                        TextLabel.text = Args.ContainsKey("localizedText")
                                ? (string) Args["localizedText"]
                                : Localization.Get((string) Args["text"]);
                }

                private void CloseButtonClicked(GameObject go)
                {
                        Close();
                }
        }
}
