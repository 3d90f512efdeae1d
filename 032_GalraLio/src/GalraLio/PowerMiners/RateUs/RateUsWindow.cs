/*
 * Window whose RateUs action asks the injected review opener for a review and then closes the
 * window.
 */
using GalraLio.Core.PlatformSpecific;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.RateUs
{
    public class RateUsWindow : Window
    {
        [Inject]
        public IReviewOpener ReviewOpener { get; set; }
        
        public void RateUs()
        {
            ReviewOpener.RequestReview();
            Close();
        }
    }
}
