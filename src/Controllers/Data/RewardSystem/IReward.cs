namespace Assets.Scripts.Controllers.Data.RewardSystem
{
    /// <summary>
    /// Reward that a quest or a task gives.
    /// </summary>
    public interface IReward
    {
    }
}
