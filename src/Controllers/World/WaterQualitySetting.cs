/*
 * Chooses between basic water and the WaterPlus setting.
 */
namespace Assets.Scripts.Controllers.World
{
    public enum WaterQualitySetting
    {
        Basic,
        WaterPlus
    }
}
