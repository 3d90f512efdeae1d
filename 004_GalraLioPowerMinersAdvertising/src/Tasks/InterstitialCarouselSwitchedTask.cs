/*
 * Shows interstitials when the player switches carousel plates. Leaving Mine for a plate other
 * than Map uses the IAP_Store placement. Leaving Map for a plate other than Mine uses the Map
 * placement. A remembered bought shop item suppresses one ad when leaving Mine.
 */
using Fenradex.Advertising.Interstitials;
using strange.extensions.signal.impl;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;

namespace GalraLio.PowerMiners.Advertising.Tasks
{
    public sealed class InterstitialCarouselSwitchedTask : InterstitialTask<InterstitialCarouselSwitchedTaskData>
    {
        [Inject]
        public CarouselSwitched CarouselSwitched { private get; set; }

        /// <summary>
        /// When set, the next switch away from Mine clears it and shows no ad.
        /// </summary>
        private ShopItem lastBoughtShopItem;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            CarouselSwitched.AddListener(OnCarouselSwitched);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            CarouselSwitched?.RemoveListener(OnCarouselSwitched);
        }

        private void OnCarouselSwitched(CarouselSwitchedData switched)
        {
            // Arriving at Mine clears the item before the From check runs.
            if (switched.To == CarouselPlateType.Mine)
            {
                lastBoughtShopItem = null;
            }

            switch (switched.From)
            {
                case CarouselPlateType.Mine:
                    if (lastBoughtShopItem != null)
                    {
                        lastBoughtShopItem = null;
                        return;
                    }

                    // Mine to Map shows no ad here; Map's own ad comes only when the player later
                    // leaves Map for a plate other than Mine.
                    if (switched.To == CarouselPlateType.Map)
                    {
                        break;
                    }

                    TryShowAd("IAP_Store");
                    break;
                
                case CarouselPlateType.Map:
                    // Example: Map to Mine shows nothing, and Map to any other plate uses the Map
                    // placement.
                    if (switched.To != CarouselPlateType.Mine)
                    {
                        TryShowAd("Map");
                    }
                    break;
            }
        }
    }

    public sealed class InterstitialCarouselSwitchedTaskData : InterstitialTaskData<InterstitialCarouselSwitchedTask>
    {
    }
}
