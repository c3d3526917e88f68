/*
 * Warning dialog with an extra yes button: a click runs the OnConfirm callback, if one is set, and
 * then closes the dialog.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
        public class UiConfirmDialogView : UiWarningDialogView
        {
                public GameObject YesButton;

                public Action OnConfirm;

                protected override void OnInitialize()
                {
                        base.OnInitialize();
                        // Assigning with = replaces any handlers already on the button instead of
                        // adding another.
                        UIEventListener.Get(YesButton).onClick = YesButtonClicked;
                }

                private void YesButtonClicked(GameObject go)
                {
                        if (OnConfirm != null) 
                        {
                                OnConfirm();
                        }
                        Close();
                }
        }
}
