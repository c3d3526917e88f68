/*
 * Gives turret states, including out of ammo and destroyed, and floor or ceiling mounting.
 */
namespace Assets.Scripts.Controllers.World.Technics.Turret
{
    public enum TurrelState
    {
        Disabled,
        Enabled,
        NoAmmo,
        Destroyed
    }

    public enum TurrelType
    {
        Floor,
        Ceiling
    }
}
