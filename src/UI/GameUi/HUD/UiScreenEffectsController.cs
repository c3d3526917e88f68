/*
 * Flashes a damage overlay with a quick fade-in, a hold, and then a one-second fade-out.
 */
using System.Collections;

#pragma warning disable 0649
namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenEffectsController : UnityEngine.MonoBehaviour
    {
        public UIWidget WidgetToFade;

        public float WidgetShowTime;

        private const float MAX_ALPHA = 0.5f;

        private bool _canInterrupt = true;

        public void ShowDamageEffect()
        {
            // New hits are ignored during the 0.25 s fade-in; after that, a hit restarts the whole
            // effect.
            if (_canInterrupt)
            {
                StopAllCoroutines();
                StartCoroutine(ShowEffectCoroutine());
            }
        }

        private IEnumerator ShowEffectCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1f;

            float fadeTime = 0f;

            while (fadeTime < 0.25f)
            {
                fadeTime += UnityEngine.Time.deltaTime;
                // Rises linearly from 0 to MAX_ALPHA over 0.25 s; at 0.125 s the alpha is 0.25.
                WidgetToFade.alpha = fadeTime*4f*MAX_ALPHA;
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            _canInterrupt = true;

            // Holds for WidgetShowTime minus 0.5 s at about MAX_ALPHA.
            yield return new UnityEngine.WaitForSeconds(WidgetShowTime - 0.5f);

            fadeTime = 1f;

            while (fadeTime > 0f)
            {
                fadeTime -= UnityEngine.Time.deltaTime;
                WidgetToFade.alpha = fadeTime * MAX_ALPHA;
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            // The last step can leave a slightly negative value, so the alpha is set to exactly 0.
            WidgetToFade.alpha = 0f;
        }
    }

}
