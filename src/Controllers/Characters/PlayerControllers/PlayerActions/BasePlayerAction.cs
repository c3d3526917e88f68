/*
 * Times a player action: each OnUpdate adds the frame delta, and once the total reaches ActionTime
 * the action is marked done and ignores later updates.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    public class BasePlayerAction
    {
        public bool IsDone { get; protected set; }

        protected float CurrentActionTime;
        /// <summary>
        /// ActionTime defaults to zero, so an action whose Init leaves it unset finishes on its
        /// first update.
        /// </summary>
        protected float ActionTime;

        public virtual void Init()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
            if (IsDone)
            {
                return;
            }

            CurrentActionTime += deltaTime;
            if (CurrentActionTime >= ActionTime)
            {
                IsDone = true;
            }
        }
    }
}
