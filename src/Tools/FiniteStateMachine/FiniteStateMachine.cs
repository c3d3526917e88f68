using System;
using UnityEngine;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.Behaviours;

namespace Assets.Scripts.Tools.FiniteStateMachine
{
    public class BaseStateOfLifeForm : FsmBaseState
    {
        // ---------------------------------------
        // Protected
        // ---------------------------------------
        protected BasicLifeForm Lifeform;

        protected BasicLifeFormBehavior Behavior;

        // ---------------------------------------
        // Virtual
        // ---------------------------------------

        public override void Initialize()
        {
            // The machine must be a BasicLifeFormBehavior. Otherwise `as` gives null and the next
            // line throws.
            Behavior = Fsm as BasicLifeFormBehavior;

            Lifeform = Behavior.GetLifeform();
        }
    }

    /// <summary>
    /// Simple <see cref="http://en.wikipedia.org/wiki/Finite-state_machine">finite
    /// state machine</see> implementation.
    /// </summary>
    public class FiniteStateMachine
    {
        /// <summary>
        /// Initial state. Not active. Just a placeholder. </summary>
        public class ZeroState : FsmBaseState
        {
            /// <summary>
            /// This placeholder is the starting state, so the first GoTo has a state to exit.
            /// </summary>
            public override void Enter() { }

            public override void Exit() { }
        }

        /// <summary>
        /// Occures whenever state does change </summary>
        protected Action<FiniteStateMachine> OnStateChanged;

        // ---------------------------------------
        // Privates
        // ---------------------------------------

        private FsmBaseState _state = new ZeroState();

        // ---------------------------------------
        // Initialization
        // ---------------------------------------

        public FiniteStateMachine(MonoBehaviour mainObject)
        {
            // Every state gets this same MonoBehaviour as its StateParams.
            StateParams = mainObject;
        }

        // ---------------------------------------
        // Controls
        // ---------------------------------------

        /// <summary>
        /// Current state. </summary>
        public FsmBaseState CurrentState
        {
            get
            {
                return _state;
            }
        }

        protected MonoBehaviour StateParams
        {
            get;
            set;
        }

        /// <summary>
        /// Perform transition to the specified state. </summary>
        /// <typeparam name="TStateType">Type of the new state</typeparam>
        public void GoTo<TStateType>() where TStateType : FsmBaseState, new()
        {
            // A fresh instance is made on each transition, so state fields never carry over. Going
            // to the current type still exits and re-enters.
            FsmBaseState newState = new TStateType();

            // The order is: old state exits, then the new state's fields are set, then Initialize,
            // then the listeners, then Enter. Initialize can rely on Fsm and StateParams being
            // set, and listeners see the new state before it has entered.
            _state.Exit();
            _state = newState;
            _state.StateParams = StateParams;
            _state.Fsm = this;
            _state.Initialize();

            if (OnStateChanged != null)
                OnStateChanged(this);

            _state.Enter();
        }

        /// <summary>
        /// The type of the current state. </summary>
        public Type CurrentStateType
        {
            get
            {
                return _state.GetType();
            }
        }
    }

    /// <summary>
    /// Base class for all FSM states.
    /// </summary>
    public abstract class FsmBaseState
    {
        /// <summary>
        /// Custom state parameters. Currently just the MonoBehaviour passed at FSM first initialization. </summary>
        public MonoBehaviour StateParams;

        /// <summary>
        /// Back-reference to the FSM. You can perform transitions within a state. </summary>
        public FiniteStateMachine Fsm;

        // ---------------------------------------
        // Virtual
        // ---------------------------------------

        /// <summary>
        /// Occures when the state is first initialized.
        ///
        /// By default does nothing. Redefine if you want to use it.
        /// </summary>
        public virtual void Initialize() { }

        /// <summary>
        /// Occures when the state becomes active.
        ///
        /// By default does nothing. Redefine if you want to use it.
        /// </summary>
        public virtual void Enter() { }

        /// <summary>
        /// Occures every frame while state is active.
        ///
        /// By default does nothing. Redefine if you want to use it.
        /// </summary>
        public virtual void Update() { }

        /// <summary>
        /// Occures when the state becomes inactive.
        ///
        /// By default does nothing. Redefine if you want to use it.
        /// </summary>
        public virtual void Exit() { }

        // ---------------------------------------
        // Helpers
        // ---------------------------------------

        /// <summary>
        /// Specify transition to the new state. </summary>
        /// <typeparam name="TStateType">The type of the new state. </typeparam>
        public void GoTo<TStateType>() where TStateType : FsmBaseState, new()
        {
            // Fsm is only set when this state is made active through the machine's GoTo. Calling
            // this before that throws.
            Fsm.GoTo<TStateType>();
        }
    }
}
