/*
 * Tutorials game feature: always unlocked, supports suspension, and is identified by a fixed
 * string id.
 */
using Fenradex.Core.Features;

namespace GalraLio.PowerMiners.Tutorial.Logic.Feature
{
    public class TutorialsFeature : GameFeature
    {
        protected override bool IsUnlocked => true;
        public override bool SupportsSuspension => true;
        
        public override string Id => "Tutorials.Feature";
    }
}
