namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// One day of the daily bonus: its number, the money it gives and its state.
    /// </summary>
    public class DailyBonusModel
    {
        public int Day { get; set; }
        public int Gift { get; set; }
        public DailyBonusState State { get; set; }
    }
}
