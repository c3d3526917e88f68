/*
 * Lets an object hold a settable reward and hand one out as an IReward.
 */
using Assets.Scripts.Controllers.Data.RewardSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces
{
    public interface ICanGiveReward
    {
        IReward Reward { get; set; }

        IReward GiveReward();
    }
}
