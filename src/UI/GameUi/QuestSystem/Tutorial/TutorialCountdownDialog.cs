/*
 * Dialog showing a title and body text, filled through SetData, that closes from its close button.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.QuestSystem.Tutorial
{
        public class TutorialCountdownDialog : UiBaseDialogView
        {
                public GameObject CloseButton;
                public UILabel Title;
                public UILabel Content;


                protected override void OnInitialize()
                {
                        UIEventListener.Get(CloseButton).onClick += CloseButtonClicked;
                }

                public void SetData(string title, string content)
                {
                        // The content string is also written to the Unity console as a warning.
                        Debug.LogWarning(content);
                        Title.text = title;
                        Content.text = content;
                }

                private void CloseButtonClicked(GameObject go)
                {
                        Close();
                }
        }
}
