/*
 * Tutorial that becomes ready once a game feature of type T is unlocked. Subscribe listens to the
 * unlock signal, and any unlocked feature of type T sets the ready flag.
 */
using Fenradex.Core.Features;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class FeatureTutorial<T> : SimpleScriptableTutorial where T : GameFeature
    {
        [Inject]
        public IFeatureSet FeatureSet { get; set; }
        [Inject]
        public FeatureUnlocked FeatureUnlocked { get; set; }
        
        /// <summary>
        /// Never reset, so readiness stays after the first matching unlock.
        /// </summary>
        private bool readyToStart;

        public override bool IsReady => readyToStart;

        public override void Subscribe()
        {
            FeatureUnlocked.AddListener(OnFeatureUnlocked);
        }

        private void OnFeatureUnlocked(GameFeature feature)
        {
            if (feature is T)
            {
                readyToStart = true;
            }
        }

        public override void Unsubscribe()
        {
            FeatureUnlocked.RemoveListener(OnFeatureUnlocked);
        }
    }
}
