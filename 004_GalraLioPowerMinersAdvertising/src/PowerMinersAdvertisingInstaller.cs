/*
 * Wires up the advertising add-on. After binding, it makes the verifier a singleton, adds
 * save-game type names for the three interstitial task data classes, and registers the
 * interstitial config. Its logic initializer then registers the interstitial feature and
 * initializes the verifier.
 */
using Fenradex.Advertising.Interstitials;
using Fenradex.Core.Features;
using GalraLio.Modules;
using GalraLio.PowerMiners.Advertising.Logic;
using GalraLio.Shared.Data;

namespace GalraLio.PowerMiners.Advertising
{
    public sealed class PowerMinersAdvertisingInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new AdvertisingInitializer();

        public override string Name { get; } = "PowerMiners.Advertising";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            // As a singleton, the initializer and every other consumer share one verifier instance
            // and its disable state.
            InjectionBinder.Bind<IInterstitialVerifier>().To<InterstitialVerifier>().ToSingleton();

            // The string names, not the class names, tie each serialized task data entry to its
            // type, so changing a name detaches data saved under the old one.
            Shared.Data.Serialization.SerializationMappings.saveGameTypeMapping.Add(new Shared.Data.Serialization.SerializationTypeMapping("",
                "InterstitialWindowClosed", typeof(Tasks.InterstitialWindowClosedTaskData)));

            Shared.Data.Serialization.SerializationMappings.saveGameTypeMapping.Add(new Shared.Data.Serialization.SerializationTypeMapping("",
                "InterstitialAchievementWindowClosed", typeof(Tasks.InterstitialAchievementWindowClosedTaskData)));

            Shared.Data.Serialization.SerializationMappings.saveGameTypeMapping.Add(new Shared.Data.Serialization.SerializationTypeMapping("",
                "InterstitialCarouselSwitched", typeof(Tasks.InterstitialCarouselSwitchedTaskData)));

            // Lets the remote configuration fill InterstitialConfig, which the verifier reads for
            // the miner level.
            RegisterObjectToConfigure<Configs.InterstitialConfig>();
        }

        private sealed class AdvertisingInitializer : ILogicComponentInitializer
        {
            [Inject]
            public IFeatureSet FeatureSet { private get; set; }

            [Inject]
            public IInterstitialVerifier InterstitialVerifier { private get; set; }

            public void Prepare()
            {
                // Registering the feature here lets CanShowAds find InterstitialFeature in the
                // feature set.
                FeatureSet.RegisterFeature(new Logic.InterstitialFeature());
                InterstitialVerifier.Init();
            }
        }
    }
}
