/*
 * Daily bonus dialog where the player claims today's bonus. OnInitialize pairs each bonus panel
 * with the model at the same index and wires the claim button of the panel whose model state is
 * Now. Claiming plays that panel's animation and marks the model taken. It also records the day in
 * PlayerPrefs, adds the gift through the shop's in-app controller and clears the manager's
 * availability flag. The dialog closes 1.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
        public class UiDailyBonusPanel : UiBaseDialogView
        {
                public GameObject ExitButton;
                /// <summary>
                /// Indexed in step with the giveaway manager's model list, which must have at least
                /// as many entries as there are panels.
                /// </summary>
                public DailyBonusController[] BonusPanels;

                private List<DailyBonusModel> _bonuses;

                private GameObject _currentGetBonusButton;
                private int _currentBonusId;

                protected override void OnInitialize()
                {
                        UIEventListener.Get(ExitButton).onClick = ExitClicked;
                        _bonuses = GameManager.DataManager.GiveawayManager.DailyBonusesModels;

                        for (int i = 0; i < BonusPanels.Length; i++)
                        {
                                BonusPanels[i].Init(_bonuses[i]);
                                // If several models are in state Now, the last one reached in the
                                // loop is the one that gets wired.
                                if (_bonuses[i].State == DailyBonusState.Now)
                                {
                                        _currentGetBonusButton = BonusPanels[i].GetBonusButton;
                                        _currentBonusId = i;
                                }
                        }

                        // With no bonus due today, no claim handler is attached and the exit
                        // button is the only way to close.
                        if (_currentGetBonusButton != null)
                        {
                                UIEventListener.Get(_currentGetBonusButton).onClick = GetBonus;
                        }
                }

                private void GetBonus(GameObject go)
                {
                        var currentBonusModel = _bonuses[_currentBonusId];
                        var currentBonusController = BonusPanels[_currentBonusId];

                        currentBonusController.StartGetBonusAnimation();
                        currentBonusModel.State = DailyBonusState.Taked;

                        // Claimed days are kept as one pipe-separated string: claiming day 2 and
                        // then day 3 leaves 2|3.
                        if (PlayerPrefs.HasKey("TakedDailyBonus"))
                        {
                                var takedBonuses = PlayerPrefs.GetString("TakedDailyBonus");
                                PlayerPrefs.SetString("TakedDailyBonus", takedBonuses + "|" + currentBonusModel.Day);
                        }
                        else
                        {
                                PlayerPrefs.SetString("TakedDailyBonus", currentBonusModel.Day.ToString());
                        }

                        GameManager.ShopManager.InAppController.AddCaps(currentBonusModel.Gift);
                        GameManager.DataManager.GiveawayManager.DailyBonusAvailable = false;

                        // Started by name with the delay as its argument, which leaves time for
                        // the claim animation before the dialog closes.
                        StartCoroutine("HideWithDelay", 1.2f);
                }

                private IEnumerator HideWithDelay(float delay)
                {
                        yield return new WaitForSeconds(delay);
                        Close();
                }

                private void ExitClicked(GameObject go)
                {
                        Close();
                }
        }
}
