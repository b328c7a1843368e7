// Stand-in for CompositeUI's event broker (Microsoft.Practices.CompositeUI.EventBroker): [EventSubscription] methods called when a topic fires.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; }
    }

    /// <summary>The IDE's topics: a subscriber's [EventSubscription(topic)] methods (sender, args) run when the topic fires.</summary>
    public static class EventTopics
    {
        public const string KBOpened = "event://KnowledgeBase/KBOpened";
        public const string BeforeBuild = "event://Genexus/BeforeBuild";

        private static readonly List<KeyValuePair<string, Action<object, EventArgs>>> handlers = new List<KeyValuePair<string, Action<object, EventArgs>>>();

        public static void Register(object subscriber)
        {
            foreach (MethodInfo method in subscriber.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes<EventSubscriptionAttribute>(true))
                {
                    MethodInfo target = method;
                    lock (handlers)
                        handlers.Add(new KeyValuePair<string, Action<object, EventArgs>>(subscription.Topic, (sender, args) => target.Invoke(subscriber, new[] { sender, args })));
                }
            }
        }

        /// <summary>Runs the topic's subscribers in order; returns how many ran. A subscriber's exception stops the firing.</summary>
        public static int Fire(string topic, object sender, EventArgs args)
        {
            List<Action<object, EventArgs>> toRun;
            lock (handlers)
                toRun = handlers.Where(h => h.Key == topic).Select(h => h.Value).ToList();
            foreach (Action<object, EventArgs> handler in toRun)
            {
                try
                {
                    handler(sender, args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return toRun.Count;
        }
    }
}
