/*
 * Checks the timing of InGameEventBase and InGameEventManager.StopAllEvents by stepping the frame
 * clock and counting how often the start and stop actions run. CountingEvent is built with a 2 s
 * delay, a 3 s duration and a 5 s repeat. In the first test the seconds lambda pairs each one-unit
 * Frames.Step with a ManualUpdate call.
 */
using System;
using Assets.Scripts.Controllers.MainManagers.InGameEventManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InGameEventTests
    {
        private class CountingEvent : InGameEventBase
        {
            public int Starts;
            public int Stops;

            /// <summary>
            /// Trace with these spans: the event starts at 2 s, stops at 5 s (2 + 3) and starts
            /// again at 7 s (2 + 5), which is what the three seconds(...) calls check.
            /// </summary>
            public CountingEvent() : base(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(5))
            {
                StartEventAction = () => Starts++;
                StopEventAction = () => Stops++;
            }
        }

        [Fact]
        public void AnEventStartsAfterItsDelayStopsAfterItsDurationAndRepeats()
        {
            Frames.Reset();
            var inGameEvent = new CountingEvent();
            inGameEvent.StartEvent();
            Action<int> seconds = n =>
            {
                for (var i = 0; i < n; i++)
                {
                    Frames.Step(1f);
                    inGameEvent.ManualUpdate();
                }
            };

            seconds(2);
            Assert.Equal(EventState.InProgress, inGameEvent.EventState);
            Assert.Equal(1, inGameEvent.Starts);

            seconds(3);
            Assert.Equal(EventState.Wait, inGameEvent.EventState);
            Assert.Equal(1, inGameEvent.Stops);

            seconds(2);
            Assert.Equal(EventState.InProgress, inGameEvent.EventState);
            Assert.Equal(2, inGameEvent.Starts);
        }

        [Fact]
        public void StoppingAllEventsStopsTheEffectOfTheOneInProgressOnly()
        {
            Frames.Reset();
            var manager = new GameObject("InGameEventManager").AddComponent<InGameEventManager>();
            manager.Init(null);
            var running = new CountingEvent();
            var starting = new CountingEvent();
            manager.Events.Add(running);
            manager.Events.Add(starting);
            running.StartEvent();
            // No ManualUpdate is called in this test, so running reaches its one start only
            // through the stepped frames updating the manager's Events.
            Frames.Step(1f);
            Frames.Step(1f);
            // starting begins at 2 s and gets only one more step, so at 3 s its 2 s delay has not
            // run out and its start action never fires.
            starting.StartEvent();
            Frames.Step(1f);

            manager.StopAllEvents();

            Assert.Equal(new[] {EventState.Disabled, EventState.Disabled}, new[] {running.EventState, starting.EventState});
            Assert.Equal((1, 1), (running.Starts, running.Stops));
            Assert.Equal((0, 0), (starting.Starts, starting.Stops));
        }

        [Fact]
        public void AnEventLongerThanItsRepeatIsRefused()
        {
            // A 6 s duration does not fit inside a 5 s repeat, and the constructor is expected to
            // throw ArgumentException for it.
            Assert.Throws<ArgumentException>(() =>
                new InGameEventBase(TimeSpan.Zero, TimeSpan.FromSeconds(6), TimeSpan.FromSeconds(5)));
        }
    }
}
