/*
 * Gives the attached camera its own linear fog: just before that camera renders, the global
 * RenderSettings fog values are saved and replaced by this component's, and right after, the saved
 * values are put back so other cameras keep the scene's fog.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    [AddComponentMenu("Rendering/CameraFogLayer")]
    [RequireComponent(typeof(Camera))]
    public class CameraFogLayer : MonoBehaviour
    {
        public Color FogColor;
        public float FogStartDistance;
        public float FogEndDistance;

        // ---------------------------------------
        // Privates
        // ---------------------------------------

        private bool _previosFogState;
        private float _prevFogStartDist;
        private float _prevFogEndDist;
        private Color _prevFogColor;
        private FogMode _prevFogMode;

        private void OnPreRender()
        {
            _previosFogState = RenderSettings.fog;
            // Fog is switched on or off by this component's enabled flag, not by the scene
            // setting.
            RenderSettings.fog = enabled;

            _prevFogStartDist = RenderSettings.fogStartDistance;
            _prevFogEndDist = RenderSettings.fogEndDistance;
            _prevFogColor = RenderSettings.fogColor;
            _prevFogMode = RenderSettings.fogMode;

            RenderSettings.fogStartDistance = FogStartDistance;
            RenderSettings.fogEndDistance = FogEndDistance;
            RenderSettings.fogColor = FogColor;
            // Linear mode is forced because it is the mode that uses the start and end distances
            // set above.
            RenderSettings.fogMode = FogMode.Linear;
        }

        private void OnPostRender()
        {
            RenderSettings.fog = _previosFogState;

            RenderSettings.fogStartDistance = _prevFogStartDist;
            RenderSettings.fogEndDistance = _prevFogEndDist;
            RenderSettings.fogColor = _prevFogColor;
            RenderSettings.fogMode = _prevFogMode;
        }
    }
}
