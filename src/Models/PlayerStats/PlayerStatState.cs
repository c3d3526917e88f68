/*
 * Grades a player stat as zero, low or normal.
 */
namespace Assets.Scripts.Models.PlayerStats
{
    public enum PlayerStatState
    {
        Zero,
        Low,
        Normal
    }
}
