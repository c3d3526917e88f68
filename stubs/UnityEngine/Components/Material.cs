// Stand-in for UnityEngine (the Unity engine): Material, Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        /// <summary>
        /// The shader is ignored here, unlike Unity, where the material keeps it as its shader.
        /// </summary>
        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
        }

        // Lets a prefab description list materials: "_materials": [{}, {}].
        private Material()
        {
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }
}
