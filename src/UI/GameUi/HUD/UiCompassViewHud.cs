/*
 * Drives a horizontal compass. Each frame it turns the player's yaw into a normalized heading in
 * [-1, 1] and passes it to every UiCompassMark it holds, and each mark then slides itself along
 * the widget. Initialize must run first: it stores the player, builds the mark dictionary, caches
 * the widget's scale factors and creates the four cardinal marks under StaticMask. Dynamic marks
 * for world targets go under DynamicMask, keyed by the target's instance id, and their distance
 * text is pushed in through UpdateMarkDistance. AngleSigned is shared with the marks, so headings
 * and bearings follow one sign convention.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;

#pragma warning disable 0649
namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCompassViewHud : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Reference direction for every bearing; the cardinal marks are placed relative to it
        /// through AngleSigned.
        /// </summary>
        public UnityEngine.Vector3 North = UnityEngine.Vector3.forward;

        public Dictionary<int, UiCompassMark> Marks;

        /// <summary>
        /// Fraction of the widget width that one normalized unit maps to. With a width of 400 and K
        /// at 0.1, a mark at posK 1 lands 40 units from center.
        /// </summary>
        [UnityEngine.Range(0.1f, 3f)]
        public float K = 0.1f;

        public UIWidget Widget;

        public UIPanel DynamicMask;

        public UIPanel StaticMask;

        [UnityEngine.HideInInspector]
        public PlayerViewController Player;

        [UnityEngine.HideInInspector]
        public float WidgetPixelsK;

        /// <summary>
        /// Edge used to clamp dynamic marks; it is set in Initialize and OnWidgetChanged, not in
        /// Update.
        /// </summary>
        [UnityEngine.HideInInspector]
        public float WidgetHalfWidth;

        [UnityEngine.HideInInspector]
        public float PlayerNormalizedRotation;

        private bool _initialized;

        public void Initialize(PlayerViewController player)
        {
            Player = player;
            Marks = new Dictionary<int, UiCompassMark>();

            if (Widget == null)
            {
                Widget = GetComponent<UIWidget>();
            }

            WidgetPixelsK = Widget.width * K;
            WidgetHalfWidth = Widget.width * 0.5f;
            Widget.onChange += OnWidgetChanged;

            // Marks must exist before these calls, since each one stores its mark under a fixed id
            // from -1 to -4.
            AddStaticMark(UnityEngine.Vector3.forward, "N", -1);
            AddStaticMark(UnityEngine.Vector3.right, "E", -2);
            AddStaticMark(UnityEngine.Vector3.back, "S", -3);
            AddStaticMark(UnityEngine.Vector3.left, "W", -4);

            _initialized = true;
        }

        private void OnWidgetChanged()
        {
            WidgetPixelsK = Widget.width * K;
            WidgetHalfWidth = Widget.width * 0.5f;
        }

        private void Update()
        {
            if (_initialized)
            {
                WidgetPixelsK = Widget.width*K;

                // eulerAngles.y comes back in [0, 360), so headings past 180 wrap to negative. A
                // yaw of 270 becomes -90 and then -0.5, the same scale the marks use for their
                // bearings.
                float playerRotation = Player.CachedTransform.rotation.eulerAngles.y;
                if (playerRotation<-180)
                {
                    playerRotation += 360;
                }
                else if (playerRotation>180)
                {
                    playerRotation -= 360;
                }

                PlayerNormalizedRotation = playerRotation / 180;
                UpdateMarks(PlayerNormalizedRotation);
            }
        }

        public void AddDynamicMark(UnityEngine.Transform target, string label)
        {
            // Instantiates the mark prefab under DynamicMask; if the prefab has no UiCompassMark,
            // nothing is registered.
            var newMark = Controllers.GameResourcesManager.InstantiateFromReference(
                                "CompassMark", DynamicMask.cachedGameObject, true).GetComponent<UiCompassMark>();

            if (newMark != null)
            {
                newMark.gameObject.name = "Mark " + label;
                newMark.Initialize(this, label, target);
                // Keyed by the target's instance id, so a second call for the same target replaces
                // the entry. RemoveMark and UpdateMarkDistance expect this same id.
                Marks[target.GetInstanceID()] = newMark;
            }
        }

        public void AddStaticMark(UnityEngine.Vector3 direction, string label, int id)
        {
            var newMark = Controllers.GameResourcesManager.InstantiateFromReference(
                                "CompassMarkStatic", StaticMask.cachedGameObject, true).GetComponent<UiCompassMark>();
            if (newMark != null)
            {
                newMark.gameObject.name = "Static Mark " + label;
                newMark.Initialize(this, label, direction);
                Marks[id] = newMark;
            }
        }

        public void RemoveMark(int instanceId)
        {
            // The id must be present, because the Dictionary indexer throws KeyNotFoundException
            // for an unknown key before anything is destroyed.
            Destroy(Marks[instanceId].gameObject);
            Marks.Remove(instanceId);
        }

        public void UpdateMarkDistance(int targetInstanceId, string distance)
        {
            Marks[targetInstanceId].UpdateDistance(distance);
        }

        private void UpdateMarks(float playerNormalizedRotation)
        {
            foreach (KeyValuePair<int, UiCompassMark> mark in Marks)
            {
                mark.Value.ManualUpdate(playerNormalizedRotation);
            }
        }

        public static float AngleSigned(UnityEngine.Vector3 dir1, UnityEngine.Vector3 dir2, UnityEngine.Vector3 normal)
        {
            // Atan2 of the cross product's component along the normal and the dot product gives
            // the signed angle in [-180, 180]; the factor converts radians to degrees. From
            // forward to right with normal up, the result is +90.
            return UnityEngine.Mathf.Atan2(
                UnityEngine.Vector3.Dot(normal, UnityEngine.Vector3.Cross(dir1, dir2)),
                UnityEngine.Vector3.Dot(dir1, dir2)) * 57.29578f;
        }

        public static float Azimuth(UnityEngine.Vector3 dir1, UnityEngine.Vector3 dir2, UnityEngine.Vector3 normal)
        {
            // Maps the signed angle onto [0, 360), so -90 becomes 270.
            float angle = AngleSigned(dir1, dir2, normal);
            if (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }
    }
}
