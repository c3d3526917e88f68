using Assets.Scripts.Models.PlayerStats;
using DG.Tweening;


namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiChangingStatView : UnityEngine.MonoBehaviour
    {
        public UISprite Icon;

        public UILabel CurrentLevelLabel;

        public UnityEngine.Color LowColor;

        public UnityEngine.Vector3 PunchVector;

        private PlayerStatChanging _stat;

        private bool _initialized;

        /// <summary>
        /// Subscribes to the stat's state event and then overwrites LowColor and PunchVector, so
        /// values set in the inspector never take effect once Init runs.
        /// </summary>
        public void Init(PlayerStatChanging changingStat)
        {
            _stat = changingStat;
            _stat.OnStateChange += OnStatStateChanged;
            _initialized = true;
            LowColor = new UnityEngine.Color32(226, 50, 33, 255);
            PunchVector = new UnityEngine.Vector3(1.1f, 1.2f);
        }

        private void OnStatStateChanged(PlayerStatState playerStatState)
        {
            // Low and Zero share one style; any other state goes back to the normal style.
            if (playerStatState == PlayerStatState.Low || playerStatState == PlayerStatState.Zero)
            {
                SetLowStyle();
            }
            else
            {
                SetNormalStyle();
            }
        }

        private void Update()
        {
            if (_initialized)
            {
                // Polled every frame because only state changes raise an event, not changes in
                // value; "0" rounds to a whole number, so 42.6 shows as 43.
                CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
            }
        }

        private void SetNormalStyle()
        {
            Icon.color = UnityEngine.Color.white;
            CurrentLevelLabel.color = UnityEngine.Color.white;
            // Kills the endless punch loop before the scale is reset; otherwise the tween would
            // keep overwriting localScale.
            Icon.transform.DOKill();
            Icon.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        }

        private void SetLowStyle()
        {
            Icon.color = LowColor;
            CurrentLevelLabel.color = LowColor;
            // Loops forever (-1) until SetNormalStyle kills it. A loop still running from Low
            // before Zero is killed and its scale reset first, so only one loops on the icon.
            Icon.transform.DOKill();
            Icon.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            Icon.transform.DOPunchScale(PunchVector, 1, 7, 0).SetLoops(-1);
        }

        /// <summary>
        /// Same text as Update but does not check _initialized, so calling it before Init
        /// dereferences a null _stat.
        /// </summary>
        public void FullUpdate()
        {
            CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
        }
    }

}
