using System;

namespace Fenradex.Analytics.EventRouters
{
    /// <summary>
    /// Base of the classes that turn game signals into analytics events: it subscribes once its
    /// injections are done and unsubscribes when disposed.
    /// </summary>
    public abstract class AnalyticEventsRouter : IDisposable
    {
        [Inject]
        public IAnalytics Analytics { protected get; set; }

        private bool subscribed;

        [PostConstruct]
        public void PostConstruct()
        {
            if (subscribed)
            {
                return;
            }

            subscribed = true;
            Subscribe();
        }

        public void Dispose()
        {
            if (!subscribed)
            {
                return;
            }

            subscribed = false;
            Unsubscribe();
        }

        protected abstract void Subscribe();

        protected abstract void Unsubscribe();
    }
}
