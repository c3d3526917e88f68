/*
 * Names the hand animation states, from show and idle to attack, reload and custom.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum HandsAnimationType
    {
        Show,
        Idle,
        Run,
        Attack,
        Reload,
        Custom
    }
}
