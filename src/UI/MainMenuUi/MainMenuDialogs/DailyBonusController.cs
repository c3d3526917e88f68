/*
 * Shows one day of the daily bonus. Init fills the day and gift labels from the model and shows
 * the claim button only when the day's state is Now. StartGetBonusAnimation hides the button and
 * plays a short scale punch.
 */
using Assets.Scripts.Controllers.GiveawaySystem;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
        /// <summary>
        /// One day's panel of the daily bonus dialog.
        /// </summary>
        public class DailyBonusController : MonoBehaviour
        {
                public UILabel DayLabel;
                public UILabel GiftLabel;
                public GameObject GetBonusButton;

                public void Init(DailyBonusModel model)
                {
                        DayLabel.text = model.Day.ToString();
                        GiftLabel.text = model.Gift.ToString();
                        GetBonusButton.SetActive(model.State == DailyBonusState.Now);
                }

                public void StartGetBonusAnimation()
                {
                        GetBonusButton.SetActive(false);
                        // Punches the scale by 0.2 on each axis over half a second; a punch tween
                        // ends back at the starting scale.
                        transform.DOPunchScale(Vector3.one * 0.2f, 0.5f);
                }
        }
}
