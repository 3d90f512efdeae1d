/*
 * Indicator that stays visible only while the social network is logged out: it is hidden at Start
 * when already logged in, and otherwise when SocialNetworkLoggedIn fires.
 */
namespace Fenradex.Socials.Views {
    public class SocialNetworkIndicator : strange.extensions.mediation.impl.View {
        [Inject]
        public SocialNetwork SocialNetwork { get; set; }
        [Inject]
        public SocialNetworkLoggedIn SocialNetworkLoggedIn { get; set; }

        protected override void Start() {
            base.Start();

            if (SocialNetwork.IsLoggedIn) {
                gameObject.SetActive(false);
                return;
            }

            SocialNetworkLoggedIn.AddListener(OnLoggedIn);
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            // Unsubscribes from the singleton signal so it stops calling this destroyed view; this
            // is skipped when nothing was injected.
            SocialNetworkLoggedIn?.RemoveListener(OnLoggedIn);
        }

        private void OnLoggedIn(SocialNetwork network) {
            gameObject.SetActive(false);
        }
    }
}
