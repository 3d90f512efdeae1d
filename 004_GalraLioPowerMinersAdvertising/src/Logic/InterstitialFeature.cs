/*
 * Declares the interstitial feature as always unlocked and suspendable, so the verifier can check
 * its availability.
 */
using Fenradex.Core.Features;

namespace GalraLio.PowerMiners.Advertising.Logic
{
    public sealed class InterstitialFeature : GameFeature
    {
        public override string Id => "Interstitial.Feature";
        protected override bool IsUnlocked => true;
        public override bool SupportsSuspension => true;
    }
}
