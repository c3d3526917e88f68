/*
 * Shows the current tutorial task's text in a panel that slides in, and animates the text whenever
 * the task changes. OnInitialize subscribes to the tutorial quest's task-started and progress
 * events, and OnClose removes those handlers. A task start slides the panel root down through
 * ShowHint if the panel is not already showing, then calls Refresh; a progress update only
 * rewrites the label. Refresh does a plain text update while hidden, or plays the pop-and-replace
 * RefreshAnimation once _isShowing is set, which happens only when the slide-in tween finishes.
 * HideHint slides the root back and then closes the panel.
 */
using System.Collections;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.UiBaseControllers;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.QuestSystem.QuestDebug
{
        public class QuestHintPanel : UiBasePanelView
        {
                public UILabel Label;
                public UiMenuButton SkipTutorialButton;
                public UILabel SkipBtnLabel;

                /// <summary>
                /// Taken from GameManager in OnInitialize and kept so OnClose unsubscribes from the
                /// same quest object it subscribed to.
                /// </summary>
                private Controllers.MainManagers.QuestSystem.QuestManager _questManager;
                /// <summary>
                /// Set true only when the slide-in tween completes and false only when the
                /// slide-out completes, so during either 0.2 s move it still holds the old value.
                /// </summary>
                private bool _isShowing;
                private Transform _root;
                private Vector3 _labelStartPos;

                /// <summary>
                /// Last refresh sequence built; a new RefreshAnimation waits for it to finish
                /// first, so back-to-back refreshes play one after another instead of overlapping.
                /// </summary>
                private Sequence _seq;

                private Color _targetColor;

                protected override void OnInitialize()
                {
                        SkipBtnLabel.text = Localization.Get("ui_tutorial_skip");

                        ColorUtility.TryParseHtmlString("#FFA400FF", out _targetColor);
                        _questManager = GameManager.QuestManager;
                        _questManager.TutorialQuest.OnTaskStarted += OnTaskStarted;
                        _questManager.TutorialQuest.OnProgressUpdate += OnProgressUpdate;
                        // Saves the label's own local position; the refresh animation snaps the
                        // label back to this value.
                        _labelStartPos = Label.cachedTransform.localPosition;

                        UIEventListener.Get(SkipTutorialButton.gameObject).onClick += OnSkipTutorClicked;
                        // The first child of Root is the part that slides; ShowHint and HideHint
                        // move it between local Y -200 and 0.
                        _root = Root.transform.GetChild(0);
                        // The panel is not showing yet, so this takes the plain RefreshLabel path.
                        Refresh();
                }

                private void OnTaskStarted(Controllers.MainManagers.QuestSystem.Quest quest, IQuestTask task)
                {
                        if (!_isShowing)
                        {
                                // Refresh below still takes the non-animated path for this task,
                                // because _isShowing turns true only after the slide-in ends.
                                StartCoroutine("ShowHint");
                        }

                        Refresh();
                }

                private void OnProgressUpdate(Controllers.MainManagers.QuestSystem.Quest quest, IQuestTask task)
                {
                        RefreshLabel();
                }

                private void Refresh()
                {
                        if (_isShowing)
                        {
                                StartCoroutine("RefreshAnimation");
                        }
                        else
                        {
                                RefreshLabel();
                        }
                }

                private IEnumerator RefreshAnimation()
                {
                        if (_seq != null)
                        {
                                yield return _seq.WaitForCompletion();
                        }

                        _seq = DOTween.Sequence();

                        // First stage: scale to 1.2 and tint to the highlight colour together over
                        // 0.2 s, hold 0.1 s, then fly 250 units up from the label's position at
                        // the time the sequence is built.
                        _seq.Join(Label.cachedTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
                        _seq.Join(DOTween.To(() => Label.color, newColor => Label.color = newColor, _targetColor, 0.2f));
                        _seq.AppendInterval(0.1f);
                        _seq.Append(Label.cachedTransform.DOLocalMoveY(Label.cachedTransform.localPosition.y + 250f, 0.2f));
                        // At the top of the flight the label snaps back to its saved spot, shrinks
                        // to zero and turns white, and only then gets the new task text, so the
                        // old text is what flies away.
                        _seq.AppendCallback(() =>
                        {
                                Label.cachedTransform.localPosition = _labelStartPos;
                                Label.cachedTransform.localScale = Vector3.zero;
                                Label.color = Color.white;
                                RefreshLabel();
                        });
                        // The new text grows from zero back to full size, making the whole
                        // sequence about 0.7 s (0.2 + 0.1 + 0.2 + 0.2).
                        _seq.Append(Label.cachedTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f));

                        _seq.Play();
                }

                public IEnumerator ShowHint()
                {
                        yield return new WaitForEndOfFrame();
                        _root.DOLocalMoveY(-200, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
                        {
                                _isShowing = true;
                        });
                }

                public void HideHint()
                {
                        _root.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
                        {
                                _isShowing = false;
                                // Close runs only after the root is back at Y 0.
                                Close();
                        });
                }

                public override void OnClose()
                {
                        _questManager.TutorialQuest.OnTaskStarted -= OnTaskStarted;
                        _questManager.TutorialQuest.OnProgressUpdate -= OnProgressUpdate;
                }

                private void RefreshLabel()
                {
                        // With no tutorial quest or no queued task, the label keeps its current
                        // text.
                        if (GameManager.QuestManager.TutorialQuest == null
                            || GameManager.QuestManager.TutorialQuest.CurrentTaskFromQueue == null)
                        {
                                return;
                        }

                        Label.text = GameManager.QuestManager.TutorialQuest.CurrentTaskFromQueue.ToString();
                }
                
                private void OnSkipTutorClicked(GameObject go)
                {
                        GameManager.QuestManager.TutorialQuest.SkipQuest(false);
                }
        }
}
