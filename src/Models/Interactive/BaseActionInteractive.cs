/*
 * Countdown timer. Init sets the duration and arms it; each ManualUpdate subtracts elapsed time,
 * and IsFinished stays true after the time reaches zero, until Init is called again.
 */
namespace Assets.Scripts.Models.Interactive {
    public class BaseActionInteractive {
        public bool IsFinished { get; protected set; }
        protected float ActionTime;
        protected bool IsInitialized;

        public BaseActionInteractive() {
        }

        public void Init(float actionTime) {
            ActionTime = actionTime;
            IsFinished = false;
            IsInitialized = true;
        }

        public virtual void ManualUpdate(float deltaTime) {
            // Before Init, and after finishing, updates change nothing.
            if (IsFinished || !IsInitialized)
                return;
            ActionTime -= deltaTime;

            if (ActionTime <= 0)
                IsFinished = true;
        }
    }
}
