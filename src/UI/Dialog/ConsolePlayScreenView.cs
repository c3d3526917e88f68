using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Dialog
{
    /// <summary>
    /// Dialog of a console: one button per linked activated object, from a fixed pool.
    /// </summary>
    public class ConsolePlayScreenView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public List<GameObject> ObjectButtons;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += go => Close();
        }

        /// <summary>
        /// Linked objects beyond the pool size get no button.
        /// </summary>
        public void Refresh(BaseConsole console)
        {
            for (int i = 0; i < ObjectButtons.Count; i++)
            {
                int index = i;
                ObjectButtons[i].SetActive(i < console.LinkedObjects.Length);
                UIEventListener.Get(ObjectButtons[i]).onClick = go => console.SwitchActivatedObjectState(index);
            }
        }
    }
}
