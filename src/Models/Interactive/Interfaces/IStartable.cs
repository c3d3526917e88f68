using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UI2D.Base;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    /// <summary>
    /// Start, stop and skip return nothing; callers read the outcome through GetWorkStatus.
    /// </summary>
    public interface IStartable
    {
        void StartAction();
        void StopAction();
        void SkipIteration();
        ItemProcessStatus GetWorkStatus();
    }
}
