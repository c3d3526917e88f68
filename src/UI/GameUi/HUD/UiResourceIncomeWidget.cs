/*
 * Pops up a notice for an item just received, with its icon, localized name and added amount and a
 * punch animation, then hides it after two seconds. Each new item restarts that timer.
 */
using System.Collections;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiResourceIncomeWidget : UiBaseWidget
    {
        public UISprite ResourceIcon;

        public UILabel ResourceNameLabel;

        public UILabel ResChangedAmount;

        private Coroutine _fadeCoroutine;

        private Vector3 _punchVector = new Vector3(0.5f, 0.5f, 0.5f);

        public void SetItem(Controllers.World.Base.ItemHolder addedItem)
        {
            // Stops the previous hide timer so it cannot hide this newer item early.
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }

            ResourceIcon.spriteName = addedItem.Item.Icon;
            ResourceNameLabel.text = Localization.Get(addedItem.Item.LocalizedName);
            // An amount of 5 reads "+5".
            ResChangedAmount.text = "+" + addedItem.Amount;
            Enable();

            // Completes any running punch before starting a new one, so its scale is back at the
            // start and the scales don't accumulate.
            Root.transform.DOKill(true);
            Root.transform.DOPunchScale(_punchVector, 0.35f, 3, 0);

            // The handle is kept so the next SetItem or OnDestroy can stop it.
            _fadeCoroutine = StartCoroutine(FadeCoroutine());
        }

        private IEnumerator FadeCoroutine()
        {
            yield return new WaitForSeconds(2.0f);
            Disable();
        }

        private void OnDestroy()
        {
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }
        }
    }

}
