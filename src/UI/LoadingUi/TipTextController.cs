/*
 * Each time the object is enabled it shows a random localized tip; the integer Random.Range
 * excludes 12, so the keys run from tip_text_0 to tip_text_11.
 */
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
        public class TipTextController : MonoBehaviour
        {
                public UILabel TipText;

                private const int TipsCount = 12;

                private void OnEnable()
                {
                        TipText.text = Localization.Get("tip_text_" + Random.Range(0, TipsCount));
                }
        }
}
