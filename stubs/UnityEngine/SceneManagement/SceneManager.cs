// Stand-in for UnityEngine.SceneManagement (the Unity engine): SceneManager and Scene; scenes themselves are not written.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<string> _names = new List<string> { "Start" };
        private static Scene _active = new Scene { name = "Start", buildIndex = 0 };
        private static (string, AsyncOperation)? _pending;

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            _pending = (sceneName, operation);
            return operation;
        }

        internal static void FinishLoad()
        {
            if (_pending == null)
            {
                return;
            }
            var (sceneName, operation) = _pending.Value;
            _pending = null;
            Engine.FlushDestroys();
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.transform._parent == null && !go._keepOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            // Any scene name loads and gets the next build index on first use; Unity refuses to
            // load a scene missing from the build settings.
            if (!_names.Contains(sceneName))
            {
                _names.Add(sceneName);
            }
            _active = new Scene { name = sceneName, buildIndex = _names.IndexOf(sceneName) };
            operation.isDone = true;
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Engine.SendToObject(go, "OnLevelWasLoaded", _active.buildIndex);
                }
            }
        }

        internal static void Clear()
        {
            _names.RemoveRange(1, _names.Count - 1);
            _active = new Scene { name = "Start", buildIndex = 0 };
            _pending = null;
        }
    }
}
