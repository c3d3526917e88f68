/*
 * Places one compass mark along the compass strip from the difference between the mark's bearing
 * and the player's heading. Both values are normalized angles in [-1, 1], where ±1 is 180 degrees
 * from the compass's North. UiCompassViewHud calls one Initialize overload once and then calls
 * ManualUpdate every frame. The direction overload fixes the bearing once; the Transform overload
 * recomputes it each frame from the player's position. The mark reads the HUD's Player, North,
 * WidgetPixelsK and WidgetHalfWidth, so the HUD must be set up before any mark is initialized.
 */
namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCompassMark : UnityEngine.MonoBehaviour
    {
        public UILabel NameLabel;

        public UILabel DistanceLabel;

        public bool IsStatic;

        public UnityEngine.Transform TargetTransform;

        private UiCompassViewHud _compassViewHud;

        private UnityEngine.Transform _cashedTransform;

        /// <summary>
        /// Bearing from North divided by 180, so East (+90 degrees) is 0.5 and South is ±1.
        /// </summary>
        private float _markNormalizedRotation;

        private float _markAngle;

        private bool _initialized;

        public void Initialize(UiCompassViewHud compassViewHud, string label, UnityEngine.Vector3 targetDirection)
        {
            _cashedTransform = transform;
            _compassViewHud = compassViewHud;
            UpdateCoeficient(targetDirection);
            NameLabel.text = label;
            gameObject.name = label + "Mark";

            // Static marks keep this bearing for good; ManualUpdate only slides them as the player
            // turns.
            IsStatic = true;
            _initialized = true;
        }

        public void Initialize(UiCompassViewHud compassViewHud, string label, UnityEngine.Transform targetTransform)
        {
            _cashedTransform = transform;
            _compassViewHud = compassViewHud;
            TargetTransform = targetTransform;
            IsStatic = false;

            // Needs the HUD's Player to be set, because the first bearing is taken from the
            // player's position at this moment.
            UpdateCoeficient((TargetTransform.position - _compassViewHud.Player.CachedTransform.position).normalized);
            NameLabel.text = label;
            _initialized = true;
        }

        public void ManualUpdate(float playerNormalizedRotation)
        {
            // Calls made before either Initialize overload are ignored.
            if (!_initialized)
            {
                return;
            }

            float posK = 0;

            if (IsStatic)
            {
                posK = UpdateMarkPosition(playerNormalizedRotation);
                UnityEngine.Vector3 newPos = _cashedTransform.localPosition;
                // With WidgetPixelsK at 40, a posK of -0.75 puts the mark 30 units left of center.
                // Static marks are not clamped to the widget.
                newPos.x = posK*_compassViewHud.WidgetPixelsK;
                _cashedTransform.localPosition = newPos;
            }
            else
            {
                var targetDir = TargetTransform.position - _compassViewHud.Player.CachedTransform.position;

                UnityEngine.Vector3 dirNorm = targetDir.normalized;
                UpdateCoeficient(dirNorm);

                posK = UpdateMarkPosition(playerNormalizedRotation);
                UnityEngine.Vector3 newPos = _cashedTransform.localPosition;
                newPos.x = posK * _compassViewHud.WidgetPixelsK;

                // A dynamic mark that falls beyond the strip is pinned to the edge on its own
                // side, so a target behind the player stays visible at that edge.
                if (UnityEngine.Mathf.Abs(newPos.x) > _compassViewHud.WidgetHalfWidth)
                {
                    if (newPos.x < 0)
                    {
                        newPos.x = -_compassViewHud.WidgetHalfWidth;
                    }
                    else
                    {
                        newPos.x = _compassViewHud.WidgetHalfWidth;
                    }

                    _cashedTransform.localPosition = newPos;
                }
                else
                {
                    _cashedTransform.localPosition = newPos;
                }
            }
        }

        public void UpdateDistance(string distance)
        {
            DistanceLabel.text = distance;
        }

        private float UpdateMarkPosition(float playerNormalizedRotation)
        {
            // Wraps the difference back into [-1, 1]. A mark at 0.5 (East) and a player at -0.75
            // (yaw 225) give 1.25, which becomes -0.75, so the mark sits left of center instead of
            // past the right end.
            float posK = _markNormalizedRotation - playerNormalizedRotation;

            if (posK>1)
            {
                posK -= 2;
            }
            else if(posK<-1)
            {
                posK += 2;
            }

            return posK;
        }

        private void UpdateCoeficient(UnityEngine.Vector3 targetDir)
        {
            // Zeroing the height leaves only the bearing on the horizontal plane, so targets above
            // or below the player get the same bearing as at eye level.
            targetDir.y = 0;
            // Signed angle around world up, measured from North: with North forward, a target to
            // the right gives +90 and one to the left gives -90.
            _markAngle = UiCompassViewHud.AngleSigned(_compassViewHud.North, targetDir, UnityEngine.Vector3.up);

            _markNormalizedRotation = _markAngle;
            if (_markNormalizedRotation < -180)
            {
                _markNormalizedRotation += 360;
            }
            if (_markNormalizedRotation > 180)
            {
                _markNormalizedRotation -= 360;
            }

            _markNormalizedRotation /= 180;
        }
    }

}
