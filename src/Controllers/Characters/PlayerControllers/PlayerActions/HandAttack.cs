/*
 * Runs a 1.3 second hand attack and invokes OnAttackTime once, in the first update that takes the
 * elapsed time past one second.
 */
using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    public class HandAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 1.3f;
            _attackTime = 1f;
            CurrentActionTime = 0;
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // The test is strict: with 0.25 second frames the total reaches exactly 1.0 on the
            // fourth update and the callback fires on the fifth, at 1.25.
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
