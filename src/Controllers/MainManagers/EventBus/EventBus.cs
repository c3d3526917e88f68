/*
 * Process-wide publish/subscribe hub: ISubscriber objects register per Topic, and Publish hands a
 * message to each live subscriber of that topic in subscription order. Unsubscribing only nulls a
 * slot; the next Publish on that topic removes such slots before dispatching.
 */
using System.Collections.Generic;


namespace Assets.Scripts.Controllers.MainManagers.EventBus
{
    public class EventBus
    {
        private static EventBus _instance;

        private readonly Dictionary<Topic, List<ISubscriber>> _allSubscribers =
            new Dictionary<Topic, List<ISubscriber>>();

        /// <summary>
        /// Created on first access and then shared.
        /// </summary>
        public static EventBus Instance => _instance ?? (_instance = new EventBus());

        /// <summary>
        /// There is no duplicate check, so an object subscribed twice receives each message twice.
        /// </summary>
        public void Subscribe(Topic topic, ISubscriber subscriber)
        {
            List<ISubscriber> subscribers;
            if (!_allSubscribers.TryGetValue(topic, out subscribers))
            {
                subscribers = new List<ISubscriber> { subscriber };
                _allSubscribers.Add(topic, subscribers);
                return;
            }

            subscribers.Add(subscriber);
        }

        /// <summary>
        /// Nulls every slot equal to the subscription instead of removing it, so indices stay
        /// stable if this runs during a Publish loop; an unknown topic is ignored.
        /// </summary>
        public void Unsubscribe(Topic topic, ISubscriber subscription)
        {
            List<ISubscriber> subscribers;
            if (_allSubscribers.TryGetValue(topic, out subscribers))
            {
                for (var i = 0; i < subscribers.Count; i++)
                {
                    if (subscription.Equals(subscribers[i]))
                    {
                        subscribers[i] = null;
                    }
                }
            }
        }

        public void Publish(Topic topic, BaseEventBusMessage message)
        {
            if (_allSubscribers.ContainsKey(topic))
            {
                var topicSubscriptions = _allSubscribers[topic];
                CleanMarkedSubscribers(topicSubscriptions);

                // Count is read on each pass, so subscribers added during dispatch are also called
                // in this round; a slot nulled by Unsubscribe during dispatch is skipped.
                for (var i = 0; i < topicSubscriptions.Count; i++)
                {
                    topicSubscriptions[i]?.ReceiveMessage(message);
                }
            }
        }

        /// <summary>
        /// Walks backward so RemoveAt does not shift entries still to be checked.
        /// </summary>
        private void CleanMarkedSubscribers(List<ISubscriber> topicSubscriptions)
        {
            for (var i = topicSubscriptions.Count - 1; i >= 0; i--)
            {
                if (topicSubscriptions[i] == null)
                {
                    topicSubscriptions.RemoveAt(i);
                }
            }
        }
        
    }
}
