using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// The daily bonuses of the DailyBonus reference ({"gifts": [money of day 1, ...]}) and the days
    /// already claimed (PlayerPrefs "TakedDailyBonus"). Day 1 is the day the cycle started; a new
    /// cycle, with no day claimed, starts on the first start and after the last day.
    /// </summary>
    public class GiveawayManager
    {
        private const string TakedBonusesKey = "TakedDailyBonus";
        private const string CycleStartKey = "DailyBonusCycleStart";

        public List<DailyBonusModel> DailyBonusesModels { get; private set; }
        public bool DailyBonusAvailable { get; set; }

        public void Initialize(GameManager gameManager)
        {
            var gifts = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.DailyBonus))["gifts"].list;
            var today = (DateTime.Today - DateTime.MinValue).Days;
            var currentDay = today - PlayerPrefs.GetInt(CycleStartKey) + 1;
            if (currentDay < 1 || currentDay > gifts.Count)
            {
                PlayerPrefs.SetInt(CycleStartKey, today);
                PlayerPrefs.DeleteKey(TakedBonusesKey);
                currentDay = 1;
            }

            var takedDays = PlayerPrefs.GetString(TakedBonusesKey).Split('|');
            DailyBonusesModels = new List<DailyBonusModel>();
            for (int i = 0; i < gifts.Count; i++)
            {
                var model = new DailyBonusModel { Day = i + 1, Gift = (int) gifts[i].n };
                if (Array.IndexOf(takedDays, model.Day.ToString()) >= 0)
                {
                    model.State = DailyBonusState.Taked;
                }
                else if (model.Day < currentDay)
                {
                    model.State = DailyBonusState.Past;
                }
                else
                {
                    model.State = model.Day == currentDay ? DailyBonusState.Now : DailyBonusState.Future;
                }
                DailyBonusesModels.Add(model);
            }
            DailyBonusAvailable = DailyBonusesModels[currentDay - 1].State == DailyBonusState.Now;
        }
    }
}
