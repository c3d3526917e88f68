/*
 * Runs a 2.7 second bow action and invokes OnAttackTime once, in the first update that takes the
 * elapsed time past 2.4 seconds.
 */
using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    public class BowAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 2.7f;
            _attackTime = 2.4f;
            CurrentActionTime = 0;
        }

        public override void OnUpdate(float deltaTime)
        {
            // base.OnUpdate runs first, so the check sees this frame's time, and a frame that
            // jumps past 2.7 still fires the callback in the same call.
            base.OnUpdate(deltaTime);

            if (!_attacked && CurrentActionTime > _attackTime)
            {
                _attacked = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }
}
