/*
 * Holds event handlers as a weak reference to each target plus the handler method, so subscribing
 * does not keep a subscriber alive. HandleEvent drops subscriptions whose target has been
 * collected and invokes the rest by reflection. Static handlers are stored with no target.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace dralaVia.Mobile.Helpers
{
    internal class WeakEventManager
    {
        private readonly List<Subscription> _listeners = new List<Subscription>();

        public void Remove(object target, MethodInfo methodInfo)
        {
            // Walks backwards so that removing an entry does not shift the entries still to be
            // checked.
            for (var i = _listeners.Count; i > 0; i--)
            {
                var typedTarget = _listeners[i - 1];
                // Matches by target reference and method name only, so every subscription of that
                // target whose handler has the same name is removed.
                if (typedTarget.Subscriber?.Target != target || typedTarget.Handler.Name != methodInfo.Name)
                {
                    continue;
                }

                _listeners.Remove(typedTarget);
            }
        }

        public void Add(object target, MethodInfo methodInfo)
        {
            // A static handler passes a null target; it is stored with a null Subscriber.
            _listeners.Add(new Subscription(target == null ? null : new WeakReference(target), methodInfo));
        }

        public void HandleEvent(object sender, object[] parameters)
        {
            // Live targets are first copied into strong references, so none can be collected
            // between the check and the call. The list is also not being enumerated while handlers
            // run and possibly add or remove subscriptions.
            var targets = new List<Tuple<object, MethodInfo>>();
            var removeList = new List<Subscription>();
            foreach (var listener in _listeners)
            {
                if (listener.Subscriber == null)
                {
                    targets.Add(Tuple.Create<object, MethodInfo>(null, listener.Handler));
                }
                else
                {
                    var subscriber = listener.Subscriber.Target;
                    if (subscriber == null)
                    {
                        removeList.Add(listener);
                    }
                    else
                    {
                        targets.Add(Tuple.Create(subscriber, listener.Handler));
                    }
                }
            }

            foreach (var dead in removeList)
            {
                _listeners.Remove(dead);
            }

            foreach (var target in targets)
            {
                // Calls run in subscription order. An exception from one handler comes out wrapped
                // by reflection and stops the remaining calls.
                target.Item2.Invoke(target.Item1, parameters);
            }
        }

    }

    internal struct Subscription
    {
        public readonly WeakReference Subscriber;
        public readonly MethodInfo Handler;

        public Subscription(WeakReference subscriber, MethodInfo handler)
        {
            Subscriber = subscriber;
            Handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public override string ToString()
        {
            // Falls back to the default text when there is no live subscriber.
            return Subscriber?.Target?.ToString() ?? base.ToString();
        }
    }
}
