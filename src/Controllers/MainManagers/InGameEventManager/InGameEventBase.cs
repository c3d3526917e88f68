/*
 * Runs a timed, repeating in-game event as a state machine advanced one frame at a time by
 * ManualUpdate. StartEvent moves it from Disabled to Starting. After the start delay, the start
 * action fires and the event is InProgress until its duration ends. It then sits in Wait until the
 * repeat period, counted from when it went in progress, restarts it. StopEvent returns it to
 * Disabled from any state.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.InGameEventManager
{
    public class InGameEventBase
    {
        protected TimeSpan StartDurationTime;
        protected TimeSpan EventDurationTime;
        protected TimeSpan RepeatDurationTime;
        protected float StartTimer;
        protected float RepeatTimer;
        protected float EventTimer;
        protected float StartTime;
        protected float RepeatTime;
        protected float EventTime;
        /// <summary>
        /// Neither action is assigned here; a derived class must set both before the event is
        /// driven, since they are invoked without a null check.
        /// </summary>
        protected Action StartEventAction;
        protected Action StopEventAction;

        public InGameEventBase(TimeSpan startTime,TimeSpan eventDuration,TimeSpan repeatDuration)
        {
            // Equal durations are allowed; then the event stops and restarts in the same frame.
            if (eventDuration>repeatDuration)
            {
                throw new ArgumentException("eventEventDuration must be less than repeatDuration");
            }
            EventState = EventState.Disabled;
            StartDurationTime = startTime;
            EventDurationTime = eventDuration;
            RepeatDurationTime = repeatDuration;
            InitTimers();
        }
        public InGameEvents EventType { get; protected set; }
        public EventState EventState { get; protected set; }
        public virtual void StartEvent()
        {
            EventState = EventState.Starting;
        }

        public virtual void ManualUpdate()
        {
            var delta = Time.deltaTime;
            switch (EventState)
            {
                case EventState.Starting:
                    StartTimer += delta;
                    if (StartTimer >= StartTime)
                    {
                        StartEventAction.Invoke();
                        // Timers are set to zero rather than reduced, so any time past the
                        // threshold is dropped.
                        StartTimer = 0;
                        EventState = EventState.InProgress;
                    }
                    break;
                // Example with a 10 s duration and a 60 s repeat: the stop action fires at 10 s
                // and the event waits. At 60 s, the repeat timer, which the stop did not reset,
                // restarts it, giving 10 s on in every 60 s.
                case EventState.InProgress:
                    RepeatTimer += delta;
                    EventTimer += delta;
                    if (EventTimer >= EventTime)
                    {
                        EventTimerOnElapsed();
                    }
                    if (RepeatTimer >= RepeatTime)
                    {
                        RepeatTimerOnElapsed();
                    }
                    break;
                case EventState.Wait:
                    RepeatTimer += delta;
                    if (RepeatTimer >= RepeatTime)
                    {
                        RepeatTimerOnElapsed();
                    }
                    break;
                // Timers are zeroed here on every disabled frame; StopEvent itself leaves them,
                // and the next update clears them.
                case EventState.Disabled:
                    StartTimer = 0;
                    EventTimer = 0;
                    RepeatTimer = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void StopEvent()
        {
            // A running event's effect is stopped as its duration's end would stop it.
            if (EventState == EventState.InProgress)
            {
                StopEventAction.Invoke();
            }
            EventState = EventState.Disabled;
        }

        protected virtual void RepeatTimerOnElapsed()
        {
            RepeatTimer = 0;
            EventState = EventState.InProgress;
            StartEventAction.Invoke();
        }
        protected virtual void EventTimerOnElapsed()
        {
            StopEventAction.Invoke();
            EventState = EventState.Wait;
            EventTimer = 0;
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before the derived constructor's
        /// body.
        /// </summary>
        protected virtual void InitTimers()
        {
            StartTimer = 0f;
            StartTime = (float)StartDurationTime.TotalSeconds;

            EventTimer = 0f;
            EventTime = (float)EventDurationTime.TotalSeconds;

            RepeatTimer = 0f;
            RepeatTime = (float)RepeatDurationTime.TotalSeconds;
        }
    }
}
