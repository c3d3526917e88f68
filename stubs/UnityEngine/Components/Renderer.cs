// Stand-in for UnityEngine (the Unity engine): Renderer, MeshRenderer, ParticleRenderer, LineRenderer.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Like Unity, reading materials gives this renderer its own copies (a clone starts with the original's).
        private Material[] _materials;
        private int _materialsOwner;

        public bool enabled { get; set; } = true;

        public Material[] materials
        {
            get
            {
                if (_materialsOwner != GetInstanceID())
                {
                    _materialsOwner = GetInstanceID();
                    _materials = _materials == null ? new[] { new Material((Shader)null) } : Array.ConvertAll(_materials, m => new Material(m));
                }
                return _materials;
            }
            set
            {
                _materials = value;
                _materialsOwner = GetInstanceID();
            }
        }

        public Material material
        {
            get => materials[0];
            set => materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Only two positions are held and their count can't change, so an index other than 0 or 1
        /// throws here; Unity's LineRenderer lets the number of positions be set.
        /// </summary>
        private readonly Vector3[] _positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index) => _positions[index];
    }
}
