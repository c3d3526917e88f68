/*
 * Shared lifecycle for dialogs and panels. Init stores the game manager and arguments and runs
 * OnInitialize only once. Show activates Root and then runs OnShow. Close hides the view, runs
 * OnClose and then calls OnCloseAction. Hide only deactivates Root and runs no callback.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.UiBaseControllers
{
    /// <summary>
    /// A dialog or panel: initialized, then shown and closed. Root holds the visible content.
    /// </summary>
    public class UiBaseView : MonoBehaviour
    {
        public GameObject Root;
        public Action<UiBaseView> OnCloseAction;

        public GameManager GameManager { get; private set; }
        public bool Initialized { get; private set; }
        protected Dictionary<string, object> Args { get; private set; }

        public bool IsShown
        {
            // Uses activeSelf, so a Root that is active itself but sits under an inactive parent
            // still counts as shown.
            get { return Root.activeSelf; }
        }

        /// <summary>
        /// OnInitialize runs on the first call only; later calls replace the arguments.
        /// </summary>
        public void Init(GameManager gameManager, Dictionary<string, object> args = null)
        {
            GameManager = gameManager;
            Args = args;
            if (!Initialized)
            {
                OnInitialize();
                // Initialized is set only after OnInitialize returns, so if OnInitialize throws,
                // the next Init runs it again.
                Initialized = true;
            }
        }

        public void Show()
        {
            Root.SetActive(true);
            OnShow();
        }

        public void Hide()
        {
            Root.SetActive(false);
        }

        public void Close()
        {
            Hide();
            OnClose();
            // OnCloseAction runs last, after OnClose, and receives this view.
            if (OnCloseAction != null)
            {
                OnCloseAction(this);
            }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnShow()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnClose()
        {
        }
    }
}
