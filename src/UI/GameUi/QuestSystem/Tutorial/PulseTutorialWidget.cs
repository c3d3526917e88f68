/*
 * Makes a tutorial highlight pulse by fading its glow and background sprites in and out until told
 * to stop. Awake records each sprite's colour with alpha zero as the tween target. Show activates
 * the object and starts endless yoyo tweens toward those targets. Hide kills the tweens, and the
 * kill callback restores full alpha and deactivates the object. If Hide runs with no tweens, it
 * deactivates the object directly.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.QuestSystem.Tutorial
{
        public class PulseTutorialWidget : MonoBehaviour
        {
                public UISprite Background;
                public UISprite Glow;

                private TweenerCore<Color, Color, ColorOptions> _glowTweener;
                private TweenerCore<Color, Color, ColorOptions> _backTweener;
                /// <summary>
                /// Set by Show and cleared by Hide; the widget itself never reads it.
                /// </summary>
                public bool IsShowing;

                /// <summary>
                /// Keeps the sprite's RGB from Awake with alpha 0, so the pulse changes only
                /// transparency.
                /// </summary>
                private Color _glowTargetColor;
                private Color _backTargetColor;

                private void Awake()
                {
                        // Only sprites that are assigned and enabled get a target here; the same
                        // check gates their tweens in Show and their reset on kill.
                        if (Glow != null && Glow.enabled)
                        {
                                _glowTargetColor = new Color(Glow.color.r, Glow.color.g, Glow.color.b, 0);
                        }

                        if (Background != null && Background.enabled)
                        {
                                _backTargetColor = new Color(Background.color.r, Background.color.g, Background.color.b, 0);
                        }
                }

                public void Show()
                {
                        IsShowing = true;
                        gameObject.SetActive(true);
                        if (Glow != null && Glow.enabled)
                        {
                                // Fades from the current colour to alpha 0 in 0.5 s and back
                                // again, endlessly, so one full pulse takes 1 s.
                                _glowTweener = DOTween.To(() => Glow.color,
                                        newColor => Glow.color = newColor,
                                        _glowTargetColor,
                                        0.5f)
				                        .SetLoops(-1, LoopType.Yoyo).SetId("glow");
                        }

                        if (Background != null && Background.enabled)
                        {
                                // Same pulse for the background, running alongside the glow tween.
                                _backTweener = DOTween.To(() => Background.color,
                                        newColor => Background.color = newColor,
                                        _backTargetColor,
                                        0.5f).SetId("back").SetLoops(-1, LoopType.Yoyo);
                        }

                        // Restoring alpha to 1 and deactivating hangs on the glow tween's kill, or
                        // the background's without a glow, so both sprites are reset when Hide
                        // kills it.
                        (_glowTweener ?? _backTweener)?.OnKill(() =>
                        {
                                if (Glow != null && Glow.enabled)
                                {
                                        Glow.color = new Color(Glow.color.r, Glow.color.g, Glow.color.b, 1f);
                                }
                                if (Background != null && Background.enabled)
                                {
                                        Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, 1f);
                                }
                                gameObject.SetActive(false);
                        });
                }

                public void Hide()
                {
                        IsShowing = false;
                        // Killing the endless tween runs the OnKill reset above; completing it
                        // has no effect.
                        if (_glowTweener != null) _glowTweener.Kill(true);
                        if (_backTweener != null) _backTweener.Kill(true);
                        // With neither sprite pulsing there is no kill callback to deactivate the
                        // object, so it is done here.
                        if (_glowTweener == null && _backTweener == null)
                        {
                                gameObject.SetActive(false);
                        }
                }
        }
}
