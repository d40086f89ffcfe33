/*
 * Keeps a static list of subscribers guarded by one lock. Publish copies the list under the lock
 * and calls the handlers outside it, so a handler may subscribe or unsubscribe without changing
 * the current delivery. A null message throws at GetType.
 */
using System.Collections.Generic;

namespace JalvoTra.Framework.Events
{
    /// <summary>
    /// Hands each published message to every subscriber that implements IHandle&lt;TMessage&gt; for the message's type.
    /// </summary>
    public static class EventAggregator
    {
        private static readonly List<object> _subscribers = new List<object>();
        private static readonly object _lock = new object();

        public static void Subscribe(object subscriber)
        {
            lock (_lock)
            {
                // Subscribing twice is ignored, so each subscriber is handled at most once per
                // message.
                if (!_subscribers.Contains(subscriber))
                {
                    _subscribers.Add(subscriber);
                }
            }
        }

        public static void Unsubscribe(object subscriber)
        {
            lock (_lock)
            {
                _subscribers.Remove(subscriber);
            }
        }

        public static void Publish(object message)
        {
            // Matching uses IHandle of the message's runtime type, e.g. IHandle<Foo> for a Foo.
            var handlerType = typeof(IHandle<>).MakeGenericType(message.GetType());
            object[] subscribers;
            lock (_lock)
            {
                subscribers = _subscribers.ToArray();
            }

            foreach (var subscriber in subscribers)
            {
                if (handlerType.IsInstanceOfType(subscriber))
                {
                    // Reflection wraps a handler's exception in TargetInvocationException, and the
                    // remaining subscribers are then skipped.
                    handlerType.GetMethod("Handle").Invoke(subscriber, new[] { message });
                }
            }
        }
    }
}
