/*
 * Registers the daily login add-on: dependency bindings, icons, config, save type names for four
 * reward classes, and the bonus saver with its save data. Its logic initializer then registers the
 * reward animations by name, adds the daily login feature to the feature set and prepares the
 * saver. Two small private classes back the bindings. One reports whether the daily login is
 * active from the feature's availability, and the other supplies the current time in UTC.
 */
using Fenradex.Core.Features;
using Fenradex.DailyLogin;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.DailyLogin.Configs;
using GalraLio.PowerMiners.DailyLogin.Rewards;
using GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Data;
using GalraLio.Shared.Data.Serialization;
using GalraLio.Modules;
using GalraLio.Shared.Views.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.DailyLogin
{
    public sealed class PowerMinersDailyLoginInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new DailyLoginLogicInitializer();

        public override string Name { get; } = "PowerMiners.DailyLogin";

        protected override void ExecuteAfterBind()
        {
            // The base bindings run first, and the bindings below are added after them.
            base.ExecuteAfterBind();

            InjectionBinder.Bind<IDailyLoginActivator>().To<DailyLoginActivator>().ToSingleton();

            Icons.Register<Views.DailyLoginIcons>();
            RegisterObjectToConfigure<DailyLoginConfig>();

            // Maps saved type names to reward classes, so that saved rewards are read back as the
            // right concrete type.
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping(string.Empty, "DailyLoginCurrencyReward", typeof(DailyLoginCurrencyReward)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping(string.Empty, "DailyLoginTimeWarpReward", typeof(DailyLoginTimeWarpReward)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping(string.Empty, "DailyLoginBonusReward", typeof(DailyLoginBonusReward)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping(string.Empty, "DailyLoginGiftBoxReward", typeof(DailyLoginGiftBoxReward)));

            InjectionBinder.Bind<IDailyLoginAnimationFactory>().To<DailyLoginAnimationFactory>().ToSingleton();
            InjectionBinder.Bind<ITimeProvider>().To<TimeProvider>().ToSingleton();

            // Bound as a singleton, so every injection of the saver, including the initializer's,
            // gets the one instance that holds the records.
            InjectionBinder.Bind<DailyLoginBonusSaver>().ToSingleton();
            GalraLio.MyGym.Logic.Core.Saves.SaveInjector.Register<DailyLoginBonusSaveData>();
        }

        private sealed class DailyLoginLogicInitializer : ILogicComponentInitializer
        {
            [Inject] public IDailyLoginAnimationFactory Factory { private get; set; }
            [Inject] public IFeatureSet FeatureSet { private get; set; }

            [Inject] public DailyLoginBonusSaver DailyLoginBonusSaver { private get; set; }

            public void Prepare()
            {
                // These string keys are the names the animation factory resolves.
                Factory.Register<DailyLoginEmptyAnimation>("DailyLoginEmptyAnimation");
                Factory.Register<DailyLoginSingleRewardAnimation>("DailyLoginSingleRewardAnimation");
                Factory.Register<DailyLoginGiftBoxAnimation>("DailyLoginGiftBoxAnimation");

                FeatureSet.RegisterFeature(new DailyLoginFeature());

                DailyLoginBonusSaver.Prepare();
            }
        }

        private sealed class DailyLoginActivator : IDailyLoginActivator
        {
            [Inject] public IFeatureSet FeatureSet { private get; set; }

            /// <summary>
            /// Active exactly when the feature is available.
            /// </summary>
            public bool IsActive => FeatureSet.GetFeature<DailyLoginFeature>().IsAvailable;
        }

        private sealed class TimeProvider : ITimeProvider
        {
            /// <summary>
            /// Uses UTC, so the bonus activation times stored by the saver are UTC.
            /// </summary>
            public System.DateTime CurrentTime => System.DateTime.UtcNow;
        }
    }
}
