/*
 * Lets a process start, stop, skip an iteration and report its ItemProcessStatus.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IStartable
    {
        void StartAction();
        void StopAction();
        void SkipIteration();
        ItemProcessStatus GetWorkStatus();
    }
}
