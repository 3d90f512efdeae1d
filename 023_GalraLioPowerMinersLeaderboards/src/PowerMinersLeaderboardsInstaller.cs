/*
 * Wires the leaderboard addon into the injection container. After the base binding step it binds
 * ILeaderboard to LeaderboardsLogic and ILeaderboardProvider to PlayFabLeaderboardProvider as
 * singletons, binds the LeaderboardUpdated signal as a singleton, and registers LeaderboardConfig
 * to be configured. The nested Initializer, handed out through LogicInitializer, then registers
 * the feature and its tutorial and finally calls Init on the leaderboard.
 */
using Fenradex.Core.Features;
using Fenradex.Localization;
using GalraLio.Modules;
using GalraLio.PowerMiners.Leaderboards.Configs;
using GalraLio.PowerMiners.Leaderboards.Logic;
using GalraLio.PowerMiners.Leaderboards.Tutorial;
using GalraLio.PowerMiners.Tutorial.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Leaderboards
{
    public sealed class PowerMinersLeaderboardsInstaller : AddonInstaller
    {
        /// <summary>
        /// A new Initializer is created on each read of this property.
        /// </summary>
        public override ILogicComponentInitializer LogicInitializer => new Initializer();
        public override string Name => "PowerMiners.Leaderboards";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            InjectionBinder.Bind<ILeaderboard>().To<LeaderboardsLogic>().ToSingleton();
            InjectionBinder.Bind<ILeaderboardProvider>().To<PlayFabLeaderboardProvider>().ToSingleton();
            InjectionBinder.Bind<LeaderboardUpdated>().ToSingleton();
            RegisterObjectToConfigure<LeaderboardConfig>();
        }

        /// <summary>
        /// Its three properties are filled by injection before Prepare runs.
        /// </summary>
        private sealed class Initializer : ILogicComponentInitializer
        {
            [Inject]
            public ILeaderboard Leaderboard { private get; set; }
            
            [Inject]
            public IFeatureSet FeatureSet { private get; set; }
            
            [Inject]
            public ITutor Tutor { private get; set; }
            
            public void Prepare()
            {
                FeatureSet.RegisterFeature(new LeaderboardFeature());
                Tutor.RegisterTutorial(new LeaderboardTutorial());
                Leaderboard.Init();
            }
        }
    }
}
