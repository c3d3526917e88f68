/*
 * Maps tutorial quest task types to pulsing highlight widgets: starting a task shows its widget
 * and completing it hides that widget. Both methods switch on the task type and ignore any type
 * without a case. Starting a handled task also sets the panel's depth, which is 399 for the item
 * conversion step and 1 for every other handled start. The completion switch handles more task
 * types than the start switch does.
 */
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.QuestSystem.Tutorial
{
        public class TutorialPanel : UiBasePanelView
        {
                /// <summary>
                /// NGUI panel holding the widgets; its depth sets its draw order among other
                /// panels, with higher depths drawn on top.
                /// </summary>
                public UIPanel Panel;
                public PulseTutorialWidget LookAroundTutorialWidget;
                public PulseTutorialWidget QuickSlotsTutorialWidget;
                public PulseTutorialWidget MovingTutorialWidget;
                public PulseTutorialWidget PickUpItemTutorialWidget;
                public PulseTutorialWidget OpenInventoryTutorialWidget;
                public PulseTutorialWidget UseLootBoxTutorialWidget;
                public PulseTutorialWidget CraftItemTutorialWidget;
                public PulseTutorialWidget PlaceItemTutorialWidget;
                public PulseTutorialWidget PlaceItemTutorialWidget2;
                public PulseTutorialWidget ConvertItemTutorialWidget;
                public PulseTutorialWidget KillEnemyTutorialWidget;

                /// <summary>
                /// Called when a tutorial task begins; the widget it shows keeps pulsing until
                /// OnQuestTaskComplete hides it.
                /// </summary>
                public void OnQuestTaskStart(QuestTasksTypes startedTask)
                {
                        switch (startedTask)
                        {
                                case QuestTasksTypes.LookAroundTutorial:
                                {
                                        // Depth 1 keeps the tutorial panel low in the draw order
                                        // for this step.
                                        Panel.depth = 1;
                                        LookAroundTutorialWidget.Show();
                                        break;
                                }
                                case QuestTasksTypes.MovingTutorial:
                                {
                                        Panel.depth = 1;
                                        MovingTutorialWidget.Show();
                                        break;
                                }
                                case QuestTasksTypes.OpenInvetoryTutorialTask:
                                {
                                        Panel.depth = 1;
                                        OpenInventoryTutorialWidget.Show();
                                        break;
                                }
                                case QuestTasksTypes.PlaceItemTutorial:
                                {
                                        Panel.depth = 1;
                                        PlaceItemTutorialWidget.Show();
                                        break;
                                }
                                case QuestTasksTypes.ConvertItemTutorial:
                                {
                                        // The conversion step raises the panel to depth 399, so
                                        // its highlight draws above lower-depth panels; the next
                                        // handled start sets it back to 1.
                                        Panel.depth = 399;
                                        ConvertItemTutorialWidget.Show();
                                        break;
                                }
                                case QuestTasksTypes.KillEnemyTutorial:
                                {
                                        Panel.depth = 1;
                                        KillEnemyTutorialWidget.Show();
                                        break;
                                }
                        }
                }

                /// <summary>
                /// Called when a tutorial task finishes and hides that type's widget; hiding a
                /// widget whose pulse never started just deactivates it.
                /// </summary>
                public void OnQuestTaskComplete(QuestTasksTypes completedTask)
                {
                        switch (completedTask)
                        {
                                case QuestTasksTypes.LookAroundTutorial:
                                {
                                        LookAroundTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.UseWaterTutorial:
                                {
                                        // Completing the water task hides the quick-slots widget.
                                        QuickSlotsTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.MovingTutorial:
                                {
                                        MovingTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.PickUpCannedFoodFishTutorial:
                                {
                                        // Completing the canned-food pick-up task hides the
                                        // pick-up widget.
                                        PickUpItemTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.OpenInvetoryTutorialTask:
                                {
                                        OpenInventoryTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.CraftItemTutorial:
                                {
                                        // Completing the crafting task hides the craft widget.
                                        CraftItemTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.PlaceItemTutorial:
                                {
                                        PlaceItemTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.ConvertItemTutorial:
                                {
                                        ConvertItemTutorialWidget.Hide();
                                        break;
                                }
                                case QuestTasksTypes.KillEnemyTutorial:
                                {
                                        KillEnemyTutorialWidget.Hide();
                                        break;
                                }
                        }
                }
        }
}
