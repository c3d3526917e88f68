/*
 * Moves a placement template each frame to where the camera centre points, tilts it to the surface
 * there, applies the stored yaw and records whether the spot is flat enough. Init must be called
 * first; Update does nothing until then. In grid mode a hit on a construction snaps the position
 * to a 0.2 grid relative to that construction. CanPlaceHere returns the last flatness result and
 * RotateTemplate changes the yaw applied in the next frame.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Класс для установки чертежа объекта при выставлении объектов.
    /// Основное поведение - следит за совпадением объекта-чертежа и места - нормаль луча должна отличаться от единичного вектора-нормали
    /// мира менее чем на 20 градусов.
    /// </summary>
    public class GroundPlacementRuntimePlaceSelector : MonoBehaviour
    {
        /// <summary>
        /// Added to the hit point's y, so the template sits this far above the surface.
        /// </summary>
        public float ObjectHeight;
        public Material TemplateMaterial;

        public bool ChangeMaterialColor = true; // Для редактора мира - меняет цвет объекта

        private Color _okColor;
        private Color _failColor;
        private PlayerViewController _player;
        private Transform _cachedTransform;
        private bool _isInitialized;
        private bool _placeIsOk;
        private bool _gridMode = true;
        private float _yAngleRotation;

        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            // Reading Renderer.material gives the renderer its own material instance, so
            // recolouring leaves the shared asset untouched; OnDestroy releases that instance.
            TemplateMaterial = GetComponentInChildren<Renderer>().material;
            _placeIsOk = false;
            _okColor = new Color(0.1f, 0.8f, 0.1f, 0.7f);
            _failColor = new Color(0.8f, 0.1f, 0.1f, 0.7f);
            _yAngleRotation = 0;
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
                return;

            // Three rays: the viewport centre and points 4% of the viewport below and to the left
            // of it; their hit points span a small patch of the surface.
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(.5f, .5f, 0));
            Ray downRay = Camera.main.ViewportPointToRay(new Vector3(.5f, .46f, 0));
            Ray leftRay = Camera.main.ViewportPointToRay(new Vector3(.46f, .5f, 0));

            // All three must hit within 5 units; otherwise the template stays where it was and
            // _placeIsOk keeps its previous value.
            if (Physics.Raycast(ray, out RaycastHit hitInfo, 5) && 
                Physics.Raycast(downRay, out RaycastHit downHitInfo, 5) && 
                Physics.Raycast(leftRay, out RaycastHit leftHitInfo, 5))
            {
                Vector3 downOffset = (downHitInfo.point - hitInfo.point);
                Vector3 leftOffset = (leftHitInfo.point - hitInfo.point);
                // The cross product of the two offsets is perpendicular to the patch, and its
                // angle to world up decides placement: a 15-degree slope gives about 15 and
                // passes, a 25-degree slope fails.
                var surfaceNormal = Vector3.Cross(downOffset, leftOffset);
                float angle = Vector3.Angle(surfaceNormal, Vector3.up);

                _placeIsOk = angle < 20 && angle > -20;

                // Free placement at the hit point is used when grid mode is off or when the hit
                // object is not a construction.
                if (_gridMode == false || SetGridPosition(hitInfo) == false)
                    _cachedTransform.position = new Vector3(hitInfo.point.x, hitInfo.point.y + ObjectHeight, hitInfo.point.z);

                // Setting up tilts the template first; its yaw is then overwritten, as world
                // angles in grid mode and as local angles otherwise.
                _cachedTransform.up = surfaceNormal;

                Vector3 angles = _gridMode ? _cachedTransform.eulerAngles : _cachedTransform.localEulerAngles;
                angles.y = _yAngleRotation;
                if (_gridMode)
                    _cachedTransform.eulerAngles = angles;
                else
                    _cachedTransform.localEulerAngles = angles;

                // Меняет цвет чертежа для собирающего объекта
                if (ChangeMaterialColor)
                {
                    TemplateMaterial.color = _placeIsOk ? _okColor : _failColor;
                }
            }
        }

        /// <summary>
        /// The recoloured template's material instance goes with the template; a carried object,
        /// which is not recoloured, keeps its material after the selector is removed.
        /// </summary>
        private void OnDestroy()
        {
            if (_isInitialized && ChangeMaterialColor)
                Destroy(TemplateMaterial);
        }

        public void RotateTemplate(float angle)
        {
            // Yaw accumulates and resets to 0 once it reaches 360; with 90-degree steps it runs 0,
            // 90, 180, 270, 0.
            _yAngleRotation += angle;
            if (_yAngleRotation >= 360.0f)
                _yAngleRotation = 0;
        }

        public void SetGridMode(bool gridMode)
        {
            _gridMode = gridMode;
        }

        public bool CanPlaceHere()
        {
            return _placeIsOk;
        }

        /// <summary>
        /// Установить позицию только на гриде - для построек в редакторе строек.
        /// </summary>
        private bool SetGridPosition(RaycastHit hitInfo)
        {
            // Snapping needs a HitableReference on the hit collider whose HitableObject has a
            // ConstructionObject; anything else returns false so Update falls back to free
            // placement.
            var hitableRef = hitInfo.transform.GetComponent<HitableReference>();
            if (hitableRef != null && hitableRef.HitableObject != null)
            {
                ConstructionObject construction = hitableRef.HitableObject.GetComponent<ConstructionObject>();
                if (construction != null)
                {
                    // C# remainder keeps the sign of the dividend, so the offset lies between -0.2
                    // and 0.2 and moves the point onto the 0.2 grid anchored at the construction's
                    // position; e.g. construction x 1.0, hit x 1.35: (1.0 - 1.35) % 0.2 = -0.15,
                    // giving x 1.2.
                    float offsetX = (hitInfo.transform.position.x - hitInfo.point.x)%.2f; 
                    float offsetZ = (hitInfo.transform.position.z - hitInfo.point.z)%.2f; 

                    _cachedTransform.position = new Vector3(hitInfo.point.x + offsetX, hitInfo.point.y + ObjectHeight, hitInfo.point.z
                                                           + offsetZ);
                    return true;
                }
            }
            return false;
        }
    }
}
