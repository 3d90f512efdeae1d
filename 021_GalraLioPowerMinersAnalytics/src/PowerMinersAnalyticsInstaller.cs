/*
 * Registers the analytics addon with the injection binder and makes sure its event routers get
 * created. ExecuteAfterBind binds the time provider and eight routers as singletons after the base
 * bindings run. The AnalyticsInitializer, returned as the logic initializer, asks for each router
 * through injected properties, which makes the binder build them. Its Prepare step has nothing
 * more to do.
 */
using System;
using GalraLio.Modules;
using GalraLio.PowerMiners.Analytics.Achievements;
using GalraLio.PowerMiners.Analytics.Advertising;
using GalraLio.PowerMiners.Analytics.General;
using GalraLio.PowerMiners.Analytics.Leaderboards;
using GalraLio.PowerMiners.Analytics.Miners;
using GalraLio.PowerMiners.Analytics.Towns;

namespace GalraLio.PowerMiners.Analytics
{
    public sealed class PowerMinersAnalyticsInstaller : AddonInstaller
    {
        /// <summary>
        /// Each read of this property creates a new initializer instance.
        /// </summary>
        public sealed override ILogicComponentInitializer LogicInitializer => new AnalyticsInitializer();

        public override string Name => "PowerMiners.Analytics";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();
            // This binding is needed because every router built on BaseAnalyticEventsRouter
            // injects ITimeProvider.
            InjectionBinder.Bind<ITimeProvider>().To<TimeProvider>().ToSingleton();
            InjectionBinder.Bind<MinersEventsRouter>().ToSingleton();
            InjectionBinder.Bind<BalloonEventsRouter>().ToSingleton();
            InjectionBinder.Bind<GameUpgradeEventsRouter>().ToSingleton();
            InjectionBinder.Bind<TownEventsRouter>().ToSingleton();
            InjectionBinder.Bind<GeneralEventsRouter>().ToSingleton();
            InjectionBinder.Bind<AdvertisingEventsRouter>().ToSingleton();
            InjectionBinder.Bind<AchievementEventsRouter>().ToSingleton();
            InjectionBinder.Bind<LeaderboardEventsRouter>().ToSingleton();
        }

        private sealed class AnalyticsInitializer : ILogicComponentInitializer
        {
            /// <summary>
            /// The setters discard the value. Injecting the property only serves to make the binder
            /// construct the singleton router.
            /// </summary>
            [Inject]
            public MinersEventsRouter MinersEventsRouter { set { } }

            [Inject]
            public BalloonEventsRouter BalloonEventsRouter { set { } }

            [Inject]
            public GameUpgradeEventsRouter GameUpgradeEventsRouter { set { } }

            [Inject]
            public TownEventsRouter TownEventsRouter { set { } }

            [Inject]
            public GeneralEventsRouter GeneralEventsRouter { set { } }

            [Inject]
            public AdvertisingEventsRouter AdvertisingEventsRouter { set { } }

            [Inject]
            public AchievementEventsRouter AchievementEventsRouter { set { } }

            [Inject]
            public LeaderboardEventsRouter LeaderboardEventsRouter { set { } }

            public void Prepare() { }
        }

        private sealed class TimeProvider : ITimeProvider
        {
            /// <summary>
            /// Time is returned in UTC, and GetBaseEvents converts it to local time itself.
            /// </summary>
            public DateTime CurrentTime => DateTime.UtcNow;

            public TimeZone CurrentTimeZone => TimeZone.CurrentTimeZone;
        }
    }
}
