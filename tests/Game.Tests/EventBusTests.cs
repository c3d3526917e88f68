/*
 * Exercises the shared EventBus singleton. Each test subscribes recorders, or a subscriber that
 * unsubscribes another, to topics, publishes an EmptyMessage and checks who received it.
 * EventBus.Instance is shared, so the tests unsubscribe what they added, leaving the subscriber
 * lists as later tests expect them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Xunit;

namespace Game.Tests
{
    public class EventBusTests
    {
        /// <summary>
        /// Keeps every message it is handed, in arrival order, so a test can compare the list with
        /// exactly what it expects.
        /// </summary>
        internal class Recorder : ISubscriber
        {
            public readonly List<BaseEventBusMessage> Received = new List<BaseEventBusMessage>();

            public void ReceiveMessage(BaseEventBusMessage baseMessage)
            {
                Received.Add(baseMessage);
            }
        }

        private class Unsubscriber : ISubscriber
        {
            public ISubscriber Other;

            public void ReceiveMessage(BaseEventBusMessage baseMessage)
            {
                // Takes the topic from the message itself. It therefore removes Other from the
                // topic being published only when the message was built with that same topic.
                EventBus.Instance.Unsubscribe(baseMessage.MessageType, Other);
            }
        }

        [Fact]
        public void PublishReachesOnlyTheTopicsSubscribersUntilTheyUnsubscribe()
        {
            var bus = EventBus.Instance;
            var listener = new Recorder();
            var other = new Recorder();
            bus.Subscribe(Topic.OnSelectCraftItem, listener);
            bus.Subscribe(Topic.OnCloseCraftPanel, other);
            var message = new EmptyMessage(Topic.OnSelectCraftItem);

            bus.Publish(Topic.OnSelectCraftItem, message);
            bus.Unsubscribe(Topic.OnSelectCraftItem, listener);
            bus.Publish(Topic.OnSelectCraftItem, message);

            // The one-element array shows that the first publish arrived and the one after
            // Unsubscribe did not.
            Assert.Equal(new[] { message }, listener.Received);
            Assert.Empty(other.Received);
        }

        [Fact]
        public void ASubscriberUnsubscribedDuringAPublishIsSkippedAndTheLaterOnesStillReceive()
        {
            var bus = EventBus.Instance;
            var skipped = new Recorder();
            var last = new Recorder();
            var first = new Unsubscriber { Other = skipped };
            // Subscription order matters here. first runs before skipped and removes it
            // mid-publish, and last, subscribed after skipped, must still get the message.
            bus.Subscribe(Topic.OnCloseCraftPanel, first);
            bus.Subscribe(Topic.OnCloseCraftPanel, skipped);
            bus.Subscribe(Topic.OnCloseCraftPanel, last);
            var message = new EmptyMessage(Topic.OnCloseCraftPanel);

            bus.Publish(Topic.OnCloseCraftPanel, message);
            bus.Unsubscribe(Topic.OnCloseCraftPanel, first);
            bus.Unsubscribe(Topic.OnCloseCraftPanel, last);

            Assert.Empty(skipped.Received);
            Assert.Equal(new[] { message }, last.Received);
        }
    }
}
