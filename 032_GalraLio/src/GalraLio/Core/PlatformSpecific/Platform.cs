/*
 * Base for per-platform behaviour: subclasses supply the store URL and the analytics key and
 * secret, while opening the store goes through Application.OpenURL.
 */
using UnityEngine;

namespace GalraLio.Core.PlatformSpecific
{
    public abstract class Platform : IStoreOpener, IGameAnalyticsKeysProvider, IReviewOpener
    {
        protected abstract string StoreUrl { get; }

        public void OpenStore()
        {
            Application.OpenURL(StoreUrl);
        }

        public abstract string GameAnalyticsGameKey { get; }
        public abstract string GameAnalyticsGameSecret { get; }

        public virtual void MarkFileAsNonBackUpable(string path)
        {
            // do nothing on default platform
        }

        /// <summary>
        /// Unless a subclass overrides it, a review request simply opens the store page.
        /// </summary>
        public virtual void RequestReview()
        {
            OpenStore();
        }
    }
}
