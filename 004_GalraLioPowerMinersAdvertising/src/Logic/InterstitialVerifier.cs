/*
 * Decides whether an interstitial may be shown. The interstitial feature must be available, no
 * subscription may be active, no tutorial may be running, and at least one mine must reach the
 * configured merged level. An in-app purchase turns ads off through the base class's disable
 * state.
 */
using System.Linq;
using Fenradex.Advertising.Interstitials;
using Fenradex.Shop.Subscription.Logic;
using GalraLio.Core.Shop.Store;
using GalraLio.PowerMiners.Advertising.Configs;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Shared.Core;
using UnityEngine.Purchasing;

namespace GalraLio.PowerMiners.Advertising.Logic
{
    public sealed class InterstitialVerifier : BaseInterstitialVerifier
    {
        [Inject]
        public InAppItemBought InAppItemBought { private get; set; }

        [Inject]
        public ITutorialChecker TutorialChecker { private get; set; }

        [Inject]
        public IMinesManager MinesManager { private get; set; }

        [Inject]
        public InterstitialConfig Config { private get; set; }
    
        [Inject]
        public Fenradex.Core.Features.IFeatureSet FeatureSet { private get; set; }

        [Inject]
        public ISubscriptionManager SubscriptionManager { private get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // Subscribes after injection, because InAppItemBought is only set by then.
            InAppItemBought.AddListener(OnInAppItemBought);
        }

        public override bool CanShowAds
        {
            get
            {
                if (!FeatureSet.GetFeature<InterstitialFeature>().IsAvailable)
                    return false;

                if (SubscriptionManager.IsActive)
                    return false;
                
                // Example: with MinerLvl 5, mines with MergedMaximum 3 and 5 allow ads, but 3 and
                // 4 do not. An empty mine list also gives false.
                return !TutorialChecker.IsAnyTutorialRunning && MinesManager.GetAllMines().Any(t => t.MergedMaximum >= Config.General.MinerLvl);
            }
        }
        
        private void OnInAppItemBought(Product product)
        {
            // Every purchased product disables ads; the product itself is not checked.
            SetDisableState(true);
        }
    }
}
