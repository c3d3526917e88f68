using System.Collections.Generic;
using Assets.Scripts.UI.LoadingUi;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.DisplayManagers
{
    /// <summary>
    /// Shows dialogs and panels by name. A view is made from its reference under UIRoot and kept
    /// until it is closed, so each opening after a close initializes a new one, whose OnInitialize
    /// sets again what the last OnClose undid; shown views get OnUpdate each frame.
    /// </summary>
    public class DisplayManager : MonoBehaviour
    {
        public UIRoot UIRoot;
        public LoaderScreen LoaderScreen;

        private readonly Dictionary<string, UiBaseView> _views = new Dictionary<string, UiBaseView>();
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public UiBaseDialogView ShowDialogView(string viewName, Dictionary<string, object> args = null)
        {
            return ShowView(viewName, args) as UiBaseDialogView;
        }

        public UiBasePanelView ShowPanelView(string viewName)
        {
            return ShowView(viewName, null) as UiBasePanelView;
        }

        private UiBaseView ShowView(string viewName, Dictionary<string, object> args)
        {
            UiBaseView view;
            if (!_views.TryGetValue(viewName, out view))
            {
                view = GameResourcesManager.AddChildFromReference(UIRoot.gameObject, viewName).GetComponent<UiBaseView>();
                _views[viewName] = view;
                view.OnCloseAction += closed =>
                {
                    _views.Remove(viewName);
                    Destroy(closed.gameObject);
                };
            }
            view.Init(_gameManager, args);
            view.Show();
            return view;
        }

        private void Update()
        {
            foreach (var view in new List<UiBaseView>(_views.Values))
            {
                if (view.IsShown)
                {
                    view.OnUpdate(Time.deltaTime);
                }
            }
        }
    }
}
