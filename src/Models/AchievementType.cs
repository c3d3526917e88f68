/*
 * Lists achievement kinds; None comes last, so its value is 11 rather than zero.
 */
namespace Assets.Scripts.Models
{
    public enum AchievementType
    {
        Lumberjack,
        Miner,
        BeginnerHunter,
        Hunter,
        ProfessionalHunter,
        Firemage,
        Watermage,
        Workman,
        Bowman,
        Richman,
        RabbitLover,
        None
    }
}
