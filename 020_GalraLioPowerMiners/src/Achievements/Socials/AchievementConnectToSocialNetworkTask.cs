/*
 * Completes once the player is logged in to the configured social network. Subscribe first checks
 * the injected current network, so an existing login counts right away, and then listens for later
 * logins. UnSubscribe removes that listener.
 */
using System;
using Fenradex.Socials;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Socials
{
    public sealed class AchievementConnectToSocialNetworkTask : AchievementBaseTask<AchievementConnectToSocialNetworkTaskData>
    {
        [Inject]
        public SocialNetworkLoggedIn SocialNetworkLoggedIn { private get; set; }

        [Inject]
        public SocialNetwork SocialNetwork { private get; set; }

        protected internal override void Subscribe()
        {
            base.Subscribe();
            // Checked before listening, so a login made before the task subscribed still counts.
            OnSocialNetworkLoggedIn(SocialNetwork);
            SocialNetworkLoggedIn.AddListener(OnSocialNetworkLoggedIn);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            SocialNetworkLoggedIn?.RemoveListener(OnSocialNetworkLoggedIn);
        }

        private void OnSocialNetworkLoggedIn(SocialNetwork network)
        {
            // A null network gives a null type, which never matches, so it is skipped.
            if (network?.Type != Data.SocialNetworkType)
            {
                return;
            }

            if (network.IsLoggedIn)
            {
                IncrementProgress();
            }
        }

        public override bool CanStarted => true;

        protected internal override string GenerateDescription() => L10n.Localize("achievementConnectToSocialNetwork", Data.SocialNetworkType);
    }
}
