/*
 * Runs a 0.6 second melee swing and invokes OnAttackTime once, in the first update that takes the
 * elapsed time past 0.4 seconds.
 */
using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    public class MeleeAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 0.6f;
            _attackTime = 0.4f;
            CurrentActionTime = 0;
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (!_attacked && CurrentActionTime > _attackTime)
            {
                // _attacked latches, so the callback runs once while updates continue until 0.6
                // seconds.
                _attacked = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }
}
