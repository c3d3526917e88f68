using System.Collections.Generic;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// The daily bonuses of the DailyBonus reference and the days already claimed
    /// (PlayerPrefs "TakedDailyBonus").
    /// </summary>
    public class GiveawayManager
    {
        public List<DailyBonusModel> DailyBonusesModels { get; private set; }
        public bool DailyBonusAvailable { get; set; }

        public void Initialize(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }
    }
}
