// Stand-in for UnityEngine (the Unity engine): Resources.Load of text assets and prefab descriptions beside the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).Name + ":" + path;
            if (!_cache.TryGetValue(key, out var found))
            {
                var basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (typeof(T) == typeof(GameObject))
                {
                    if (File.Exists(basePath + ".prefab.json"))
                    {
                        found = Prefabs.LoadTemplate(File.ReadAllText(basePath + ".prefab.json"));
                    }
                }
                else if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                {
                    foreach (var extension in new[] { ".json", ".txt" })
                    {
                        if (found == null && File.Exists(basePath + extension))
                        {
                            found = new TextAsset(File.ReadAllText(basePath + extension)) { name = Path.GetFileName(path) };
                        }
                    }
                }
                _cache[key] = found;
            }
            return found as T;
        }

        internal static void Clear()
        {
            _cache.Clear();
        }
    }
}
