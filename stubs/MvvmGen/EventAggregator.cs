// Stand-in for MvvmGen's IEventAggregator and EventAggregator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MvvmGen.Events
{
    public interface IEventAggregator
    {
        void Publish<TEvent>(TEvent eventData);

        void RegisterSubscriber<TSubscriber>(TSubscriber subscriber);

        void UnregisterSubscriber<TSubscriber>(TSubscriber subscriber);
    }

    /// <summary>
    /// Delivers each published event, on the publishing thread, to every registered subscriber that
    /// implements an IEventSubscriber interface with the event's type among its type arguments.
    /// Subscribers are held weakly, and registering one twice keeps a single entry.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference<object>> _subscribers = new List<WeakReference<object>>();

        public void RegisterSubscriber<TSubscriber>(TSubscriber subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            lock (_subscribers)
            {
                if (!Alive().Any(s => ReferenceEquals(s, subscriber)))
                {
                    _subscribers.Add(new WeakReference<object>(subscriber));
                }
            }
        }

        public void UnregisterSubscriber<TSubscriber>(TSubscriber subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            lock (_subscribers)
            {
                _subscribers.RemoveAll(r => !r.TryGetTarget(out var target) || ReferenceEquals(target, subscriber));
            }
        }

        public void Publish<TEvent>(TEvent eventData)
        {
            List<object> subscribers;
            lock (_subscribers)
            {
                _subscribers.RemoveAll(r => !r.TryGetTarget(out _));
                subscribers = Alive();
            }

            var eventType = typeof(TEvent);
            foreach (var subscriber in subscribers)
            {
                var method = HandlerFor(subscriber.GetType(), eventType);
                if (method == null) continue;
                try
                {
                    method.Invoke(subscriber, new object?[] { eventData });
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        private List<object> Alive()
        {
            var list = new List<object>();
            foreach (var r in _subscribers)
            {
                if (r.TryGetTarget(out var target)) list.Add(target);
            }
            return list;
        }

        // OnEvent(eventType) of the first IEventSubscriber interface of the type that lists the
        // event type, so an event is delivered once per subscriber; null when there is none.
        private static MethodInfo? HandlerFor(Type subscriberType, Type eventType)
        {
            foreach (var iface in subscriberType.GetInterfaces())
            {
                if (iface.IsGenericType && iface.Namespace == typeof(IEventSubscriber<>).Namespace
                    && iface.Name.Split('`')[0] == "IEventSubscriber"
                    && iface.GetGenericArguments().Contains(eventType))
                {
                    return iface.GetMethod("OnEvent", new[] { eventType });
                }
            }
            return null;
        }
    }
}
