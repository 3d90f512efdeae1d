/*
 * Builds the application's root StrangeIoC context. The constructor starts the startup stopwatch
 * and collects addon installers. When the context is started, mapBindings does the rest in order:
 * it scans annotated classes, binds platform, currency, remote-configuration and core services,
 * wires signals to command sequences, registers general configs, and runs the collected installers
 * by priority. Launch then dispatches StartApp, whose command sequence ends by loading the game
 * scene; GameSceneLoaded carries on through save application, game start and post-start steps.
 * Objects bound CrossContext are shared with contexts created later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Achievements;
using Fenradex.Analytics;
using Fenradex.Core.Features;
using Fenradex.DailyLogin;
using Fenradex.Localization.Views;
using Fenradex.Notifications;
using Fenradex.Notifications.Unity;
using Fenradex.Rewards.Compensation;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Subscription;
using Fenradex.Shop.Validator.PlayFab;
using Fenradex.Socials;
using Fenradex.SpecialOffers;
using GalraLio.Core.Advertising;
using GalraLio.Core.PlatformSpecific;
using GalraLio.Core.Shop;
using GalraLio.Core.Shop.Store;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Remote;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Core.Content;
using GalraLio.MyGym.Core.PlatformSpecific;
using GalraLio.MyGym.Core.Strange.Commands.Startup;
using GalraLio.MyGym.Core.Strange.Commands.Technical;
using GalraLio.MyGym.DataProcessing;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Strange.Commands.Technical;
using GalraLio.Networking;
using GalraLio.PlayFabCustom;
using GalraLio.PowerMiners.Analytics;
using GalraLio.PowerMiners.Analytics.AppsFlyerPlatform;
using GalraLio.PowerMiners.Analytics.FacebookPlatform;
using GalraLio.PowerMiners.Analytics.FirebasePlatform;
using GalraLio.PowerMiners.Analytics.GameAnalytics;
using GalraLio.PowerMiners.Analytics.PlayFabPlatform;
using GalraLio.PowerMiners.Config;
using GalraLio.PowerMiners.DailyLogin;
using GalraLio.PowerMiners.DailyLogin.Commands;
using GalraLio.PowerMiners.Logic.Core.Saves.Conflicts;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Saves;
using GalraLio.PowerMiners.Statistics;
using GalraLio.PowerMiners.Strange.Signals;
using GalraLio.PowerMiners.Game.Bonuses;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Shared.Commands;
using GalraLio.PowerMiners.Leaderboards;
using GalraLio.PowerMiners.Notifications;
using GalraLio.PowerMiners.Tutorial;
using GalraLio.PowerMiners.Tutorial.Logic.Commands;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;
using GalraLio.Shared.Core;
using GalraLio.Shared.Core.Content;
using GalraLio.Shared.Dragging;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Pooling;
using GalraLio.Shared.Sounds;
using GalraLio.Shared.Strange;
using GalraLio.Shared.Support;
using GalraLio.PowerMiners.Achievements;
using GalraLio.PowerMiners.Advertising;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.Shared.Ui;
using GalraLio.Shared.Utils.Loading;
using GalraLio.Shared.Views.Ui;
using GalraLio.Modules;
using GalraLio.Utils;
using Fenradex.Core.Time;
using GalraLio.Advertising.IronSourcePlatform.Installers;
using Framework.FilePersistence;
using LanvoVel.Fairychef.Strange.Commands;
using LanvoVel.Frame;
using LanvoVel.Eldorado.Strange.Commands;
using LanvoVel.FrameClient.Shared.Utils.Session;
using LanvoVel.Fairychef.Strange.Components.Splash;
using LanvoVel.Helsinki.Strange.Commands.Flow;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Utils;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;
using Fenradex.Socials.Logic.Commands;
using GalraLio.MyGym.Core.Strange.Commands;
using Fenradex.Shop.Subscription.Commands;
using Fenradex.SpecialOffers.Logic;
using GalraLio.PowerMiners.Game.Flow.Options;
using Fenradex.Game.Flow;
using GalraLio.Data.RemoteConfiguration.Firebase;
using Firebase;
using Firebase.Analytics;
using Firebase.Plugins;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    public class AppContext : MVCSContext
    {
        /// <summary>
        /// The view that owns this context; BindInjects also binds this same object as coroutine
        /// provider and main-thread dispatcher, and hands its transform to the Pooler.
        /// </summary>
        private readonly AppRoot root;

        /// <summary>
        /// Filled by the constructor and run by InstallAddons; an installer whose installation
        /// throws is removed from this list.
        /// </summary>
        private readonly List<IAddonInstaller> addonInstallers = new List<IAddonInstaller>();
        
        /// <summary>
        /// With MANUAL_MAPPING, bindings are not mapped during construction; AppRoot.Start later
        /// calls context.Start, which runs mapBindings and then Launch.
        /// </summary>
        public AppContext(AppRoot view) : base(view, ContextStartupFlags.MANUAL_MAPPING)
        {
            // Started before anything else, so the time_ms later sent by
            // SendGameStartedAnalyticsCommand covers everything from here up to that command.
            TimeTrackerBeforeGameStart.StartTimer();
            root = view;
            
            TestLabDetector.Detect();

            //installs
            ShouldInstall(new RewardsInstaller());
            // The order of adding matters only among installers with equal Priority:
            // OrderByDescending is a stable sort, so those run in the order listed here.
            ShouldInstall(new WalletInstaller());
            ShouldInstall(new TutorialsInstaller());
            ShouldInstall(new SaveConversionCompensatorInstaller());
            InstallAnalyticsAddon();
            
            ShouldInstall(new PowerMinersAdvertisingInstaller());
            ShouldInstall(new AdvertisingInstaller());
            
            ShouldInstall(new UnityNotificationsInstaller());

            InstallAdsAddon();

            ShouldInstall(new StatisticsInstaller());
            ShouldInstall(new BonusesInstaller());
            ShouldInstall(new PlayFabInAppValidatorInstaller());
            ShouldInstall(new ShopInstaller());
            ShouldInstall(new OfferInstaller());
            ShouldInstall(new SubscriptionInstaller());
            ShouldInstall(new AchievementsInstaller());
            ShouldInstall(new PowerMinersAchievementsInstaller());
            ShouldInstall(new PowerMinersNotificationsInstaller());
            ShouldInstall(new SocialsInstaller());
            ShouldInstall(new MinersInstaller());
            ShouldInstall(new DoubleIncomeInstaller());
            ShouldInstall(new TownsInstaller());
            ShouldInstall(new SpecialOffersInstaller());
            ShouldInstall(new DailyLoginInstaller());
            ShouldInstall(new PowerMinersDailyLoginInstaller());
            ShouldInstall(new PowerMinersLeaderboardsInstaller());
        }

        private void InstallAdsAddon()
        {
            ShouldInstall(new IronSourceAdsInstaller());
        }

        private void InstallAnalyticsAddon()
        {
            ShouldInstall(new AnalyticsInstaller());
            ShouldInstall(new PowerMinersAnalyticsInstaller());
            ShouldInstall(new AnalyticsFirebasePlatformInstaller());
            ShouldInstall(new AnalyticsPlayFabInstaller());
            ShouldInstall(new AnalyticsAppsFlyerPlatformInstaller());
            ShouldInstall(new AnalyticsFacebookPlatformInstaller());
            ShouldInstall(new GameAnalyticsPlatformInstaller());
        }

        /// <summary>
        /// Only records the installer; nothing is injected or executed until InstallAddons runs
        /// inside mapBindings.
        /// </summary>
        private void ShouldInstall(IAddonInstaller installer)
        {
            addonInstallers.Add(installer);
        }

        public override void Launch()
        {
            base.Launch();
            // Runs after all bindings exist; dispatching StartApp starts the sequence bound in
            // BindCommands.
            injectionBinder.GetInstance<StartApp>().Dispatch();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            
            // Dispatched after base removal, so handlers of AppContextRemoved still resolve
            // through this context's binder.
            injectionBinder.GetInstance<AppContextRemoved>().Dispatch();
        }

        protected override void mapBindings()
        {
            // Runs first so annotated types, such as the [Implements] signal StartApp, are bound
            // before the explicit bindings and installers below.
            implicitBinder.ScanForAnnotatedClasses("");
            
            BindPlatformSpecificStuff(injectionBinder);
            BindCurrencyFactory();
            BindRemoteConfiguration(injectionBinder);
            BindInjects();
            BindCommands();

            // Comes after BindInjects and BindRemoteConfiguration because it resolves
            // IConfigurableProvider and injects into the configs object.
            RegisterGeneralConfigs();
            // Runs last so every installer's ExecuteAfterBind sees all bindings made above.
            InstallAddons();

            Icons.Register<DefaultIcons>();
        }

        private void RegisterGeneralConfigs()
        {
            GeneralConfigs generalConfigs = new GeneralConfigs();

            injectionBinder.Bind<GeneralConfigs>().ToValue(generalConfigs);
            // Passing false injects properties into the existing instance without constructor
            // injection.
            injectionBinder.injector.Inject(generalConfigs, false);

            // Hands the instance to the configurable provider so it can be filled from
            // configuration rather than keeping only its defaults.
            injectionBinder.GetInstance<IConfigurableProvider>().AddObjectToConfigure(generalConfigs);
        }

        private void BindInjects()
        {
            injectionBinder.Bind<AppSettings>().ToSingleton().CrossContext();
            // Both this binding and the next resolve to the same AppRoot instance.
            injectionBinder.Bind<ICoroutineProvider>().To<AppRoot>().ToValue(root);
            injectionBinder.Bind<IMainThreadDispatcher>().To<AppRoot>().ToValue(root);
            injectionBinder.Bind<ISounds>().To<Sounds>().ToSingleton();
            injectionBinder.Bind<IFeatureSet>().To<FeatureSet>().ToSingleton();
            injectionBinder.Bind<IInternetStatusProvider>().To<InternetStatusProvider>().ToSingleton();
            injectionBinder.Bind<IFeatureSuspender>().To<FeatureSuspender>().ToSingleton();
            injectionBinder.Bind<ITopNotificationsService>().To<TopNotificationsService>().ToSingleton();
            injectionBinder.Bind<IPooler>().ToValue(new Pooler(root.transform)).ToSingleton();
            injectionBinder.Bind<IDateTime>().To<SystemDateTime>().ToSingleton();
            injectionBinder.Bind<IAutoConflictSolver>().To<AutoConflictSolver>().ToSingleton();
            // Chained Bind calls make one binding with two keys, so LogicGuard and
            // ISaveablesProvider resolve to the same singleton; the next line does the same for
            // UiBuilder.
            injectionBinder.Bind<LogicGuard>().Bind<ISaveablesProvider>().To<LogicGuard>().ToSingleton();
            injectionBinder.Bind<UiBuilder>().Bind<IWindowsChecker>().To<UiBuilder>().ToSingleton();
            // Save workers are told apart by name: "Online" is a singleton, while "Offline" has
            // neither ToSingleton nor ToValue, so each injection gets a new LocalSaveWorker.
            injectionBinder.Bind<ISaveIoWorker>().To<PlayfabSaveIoWorker>().ToName("Online").ToSingleton();
            injectionBinder.Bind<ISaveIoWorker>().To<LocalSaveWorker>().ToName("Offline");
            injectionBinder.Bind<IScheduler>().To<Scheduler>().ToSingleton();
            injectionBinder.Bind<ILocalResourcesProvider>().To<LocalResourcesProvider>().ToSingleton();
            injectionBinder.Bind<ISessionCookie>().To<SessionCookie>().ToSingleton();
            // Signals are bound as singletons so every injected reference shares one instance and
            // its listeners.
            injectionBinder.Bind<UserTappedOnScreen>().ToSingleton();
            injectionBinder.Bind<FeatureUnlocked>().ToSingleton();
            injectionBinder.Bind<GameStartedAwaiter>().ToSingleton();
            injectionBinder.Bind<LoadingStageProgressChanged>().ToSingleton();
        }

        private void BindCommands()
        {
            // InSequence runs these one after another; a command that calls Retain, as
            // StartAnalyticsCommand does around its await, holds the sequence until it calls
            // Release. SendSplashShownAnalyticsCommand therefore runs only after analytics Init
            // finishes or fails.
            commandBinder.Bind<StartApp>()
                .To<StartAnalyticsCommand>()
                .To<SendSplashShownAnalyticsCommand>()
                .To<PrepareLocalizationCommand>()
                .To<InitSplashCommand>()
                .To<GetOrCreateLocalDataCommand>()
                .To<SendNotificationsAnalyticsCommand>()
                .To<InitRuntimeOptionsCommand>()
                .To<InitSocialNetworksCommand>()
                .To<PromptLoginToMainSocialNetworkCommand>()
                .To<AuthenticateCommand>()
                .To<RefreshUserDataCommand>()
                .To<InitNameProviderCommand>()
                .To<InitAvatarProviderCommand>()
                .To<CheckForUpdatesCommand>()
                .To<InitConfigsFetchingCommand>()
                .To<ApplyFetchedConfigsCommand>()
                .To<StartGameSceneLoadingCommand>()
                .To<ChooseStartUpTypeCommand>()
                .InSequence();

            commandBinder.Bind<PerformInitialStartup>()
                .To<PrepareInitialSaveCommand>()
                .InSequence();

            commandBinder.Bind<PerformUsualStartup>()
                .To<ProcessSaveCommand>()
                .InSequence();
            
            // SendGameStartedAnalyticsCommand stops the stopwatch started in the constructor, so
            // the reported time includes scene loading, save application and splash removal but
            // not the steps after it.
            commandBinder.Bind<GameSceneLoaded>()
                .To<StartLogicComponentsCommand>()
                .To<InitStoreCommand>()
                .To<WaitAndApplySaveCommand>()
                .To<StartGameCommand>()
                .To<SignalWrapper<GameStarted>>()
                .To<TryUnblockSavesCommand>()
                .To<TryGiveSaveConversionCompensationCommand>()
                .To<RemoveSplashQuicklyCommand>()
                .To<SendGameStartedAnalyticsCommand>()
                .To<TryGiveRemoteRewardsCommand>()
                .To<CollectSubscriptionEarningsCommand>()
                .To<ActivatePendingOffersCommand>()
                .To<ShowActiveOffersCommand>()
                .To<CollectOfflineEarningsCommand>()
                .To<OpenDailyLoginCommand>()
                .To<StartNeededTutorialsCommand>()
                .InSequence();
            
            // After unloading the scene, the reload repeats only the last two StartApp steps;
            // analytics, localization, login and config fetching are not run again.
            commandBinder.Bind<ReloadGameCompletely>()
                .To<ShowSplashCommand>()
                .To<UnloadGameSceneCommand>()
                .To<SignalWrapper<GameIsReloading>>()
                .To<BlockSavingToInitialStateCommand>()
                .To<StartGameSceneLoadingCommand>()
                .To<ChooseStartUpTypeCommand>()
                .InSequence();

            commandBinder.Bind<LocalizationSwitched>()
                .To<SignalWrapper<ReloadGameCompletely>>()
                .InSequence();
            
            // A single command with no InSequence; each SaveReady dispatch runs WriteSaveCommand
            // once.
            commandBinder.Bind<SaveReady>().To<WriteSaveCommand>();

            commandBinder.Bind<QuitFromApp>().To<QuitCommand>();
            commandBinder.Bind<ContactSupportRequest>().To<ContactSupportCommand>();
        }

        private void BindPlatformSpecificStuff(IInjectionBinder binder)
        {
            // The platform is always AndroidPlatform here, whatever the runtime platform.
            Platform platform = new AndroidPlatform();

            // One instance answers all four interface keys, and CrossContext shares it with later
            // contexts.
            binder.Bind<IGameAnalyticsKeysProvider>()
                .Bind<IStoreOpener>()
                .Bind<IReviewOpener>()
                .Bind<Platform>()
                .ToValue(platform)
                .CrossContext();
        }
        
        private void InstallAddons()
        {
            // ToList makes a separate sorted copy, so removing a failed installer from
            // addonInstallers inside the loop does not disturb the iteration.
            List<IAddonInstaller> installers = addonInstallers.OrderByDescending(installer => installer.Priority).ToList();

            // The holder is built from addonInstallers before any installer runs.
            injectionBinder.Bind<ContextInstallersHolder>().ToValue(new ContextInstallersHolder(addonInstallers)).CrossContext();
            
            foreach (IAddonInstaller installer in installers)
            {
                IContextInstaller contextInstaller = installer.ContextInstaller;
                // Each installer is isolated: one that throws is logged under its Name and
                // dropped, and the remaining installers still run.
                try
                {
                    InstallAddon(contextInstaller);
                }
                catch (Exception e)
                {
                    Debug.LogError($"Error installing {installer.Name} addon. Exception details:\r\n{e}");
                    addonInstallers.Remove(installer);
                }
            }

            void InstallAddon(IContextInstaller contextInstaller)
            {
                // Injects the installer's own dependencies before ExecuteAfterBind, which then
                // adds its bindings to both binders.
                injectionBinder.injector.Inject(contextInstaller);
                contextInstaller.ExecuteAfterBind(injectionBinder, commandBinder);
            }
        }

        private void BindRemoteConfiguration(IInjectionBinder binder)
        {
            // Two fetchers over different sources: Firebase Remote Config and
            // ResourcesConfigWrapper. The applier holds both as primary and secondary.
            ConfigFetcher primary = new ConfigFetcher() { ServiceWrapper = new FirebaseRemoteConfigWrapper() };
            ConfigFetcher secondary = new ConfigFetcher() { ServiceWrapper = new ResourcesConfigWrapper() };

            var applier = new BackedUpConfigApplier() { Primary = primary, Secondary = secondary };
            
            // Plain IConfigProvider requests resolve to the Firebase-backed primary fetcher.
            binder.Bind<IConfigProvider>().ToValue(primary);
            
            // Named lookups pick a fetcher: FetcherOrigin.Game gives the primary,
            // FetcherOrigin.Editor the secondary.
            binder.Bind<IConfigFetcher>().ToValue(primary).ToName(FetcherOrigin.Game);
            binder.Bind<IConfigFetcher>().ToValue(secondary).ToName(FetcherOrigin.Editor);

            PostProcessorsFactory postProcessorsFactory = new PostProcessorsFactory();

            // The applier and the factories are not bound themselves; they are reachable only
            // through the ConfigTypeFiller bound below.
            ConfigPropertyFillerFactory fillerFactory = new ConfigPropertyFillerFactory {ConfigApplier = applier, Parser = new Parser()};

            ConfigTypeFiller typeFiller = new ConfigTypeFiller {FillerFactory = fillerFactory, PostProcessorsFactory = postProcessorsFactory};

            binder.Bind<ConfigTypeFiller>().ToValue(typeFiller);
        }

        private void BindCurrencyFactory()
        {
            injectionBinder.Bind<CurrencyFactory>().CrossContext().ToSingleton();
            // Stores the same singleton in a static field so CurrencyExt code outside injection
            // uses the instance that injection supplies; this runs before the other bindings.
            CurrencyExt.CurrencyFactory = injectionBinder.GetInstance<CurrencyFactory>();
        }
    }
}
