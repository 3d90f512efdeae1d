using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Game.Logic {
    public abstract class LogicComponent  {
        [Inject]
        public GalraLio.PowerMiners.Game.Logic.LogicComponentStarted LogicComponentStarted { get; set; }

        [Inject]
        public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }

        public virtual void Prepare() {
            LogicComponentStarted.Dispatch(this);
        }

        public virtual async Task Start() {
        }

        public virtual void CleanUp() {
        }
    }
    [Implements]
    public class LogicComponentStarted : global::strange.extensions.signal.impl.Signal<global::GalraLio.PowerMiners.Game.Logic.LogicComponent> {}
    public class LogicGuard : global::GalraLio.PowerMiners.Game.Saves.ISaveablesProvider {
        [Inject]
        public GalraLio.PowerMiners.Game.Logic.LogicComponentStarted LogicComponentStartedSignal { get; set; }
        [Inject]
        public GalraLio.PowerMiners.Game.Flow.GameIsReloading GameIsReloading { get; set; }

        public List<global::GalraLio.PowerMiners.Game.Saves.ISaveable> Saveables {
            get {
                return Components
                    .OfType<global::GalraLio.PowerMiners.Game.Saves.ISaveable>()
                    .OrderByDescending(p => p.LoadPriority)
                    .ToList();
            }
        }

        public List<LogicComponent> Components { get; } = new List<LogicComponent>();

        public void Init() {
            LogicComponentStartedSignal.AddListener(OnLogicComponentStarted);
            GameIsReloading.AddListener(Reset);
        }

        public void OnLogicComponentStarted(LogicComponent component) {
            Components.Add(component);
        }

        public void Reset() {
            foreach (var component in Components) {
                component.CleanUp();
            }
            Components.Clear();
        }

        public async Task StartAllComponents() {
            await Task.WhenAll(Components.Select(component => component.Start()));
        }
    }
    public class StartLogicComponentsCommand : strange.extensions.command.impl.Command {
        [Inject]
        public Fenradex.Game.Flow.GameStartedAwaiter GameStartedAwaiter { get; set; }
        [Inject]
        public GalraLio.PowerMiners.Game.Logic.LogicGuard LogicGuard { get; set; }
        [Inject]
        public GalraLio.MyGym.Logic.Core.Saves.SaveScheduler SaveScheduler { get; set; }
        [Inject]
        public GalraLio.Modules.ContextInstallersHolder ContextInstallersHolder { get; set; }
        [Inject]
        public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }

        public override void Execute() {
            LogicGuard.Init();
            try {
                foreach (global::GalraLio.Modules.ILogicComponentInitializer initializer in ContextInstallersHolder.LogicInitializer) {
                    Binder.injector.Inject(initializer, false);
                    initializer.Prepare();
                }
            } catch (System.Exception) {
                UnityEngine.Debug.LogError("Error occured while starting game components! :(");
                throw;
            }
        }
    }
    public class StartGameCommand : strange.extensions.command.impl.Command {
        [Inject]
        public GalraLio.PowerMiners.Game.Logic.LogicGuard LogicGuard { get; set; }

        public override async void Execute() {
            Retain();
            await LogicGuard.StartAllComponents();
            Release();
        }
    }
}
namespace GalraLio.PowerMiners.Game.Flow {
    public class GameSceneChecker : strange.extensions.mediation.impl.View {
        [Inject]
        public GalraLio.PowerMiners.Game.Flow.GameSceneLoaded GameSceneLoaded { get; set; }

        protected override void Start() {
            base.Start();
            global::LanvoVel.Shared.Utils.Extensions.ExecuteInNextFrame(this, () => GameSceneLoaded.Dispatch());
        }
    }
    [Implements]
    public class GameSceneLoaded : global::strange.extensions.signal.impl.Signal {}
    [Implements]
    public class GameStarted : global::strange.extensions.signal.impl.Signal {}
    [Implements]
    public class ApplicationPaused : global::strange.extensions.signal.impl.Signal<bool> {}
    public class ReloadGameCompletely : global::strange.extensions.signal.impl.Signal {}
    [Implements]
    public class GameIsReloading : global::strange.extensions.signal.impl.Signal {}
    public class PrepareInitialSaveCommand : strange.extensions.command.impl.Command {
        [Inject]
        public GalraLio.MyGym.Logic.Core.Saves.SaveHolder SaveHolder { get; set; }

        public override void Execute() {
            SaveHolder.SetSave(new global::GalraLio.MyGym.Logic.Core.Saves.Data.InitialSaveData());
        }
    }
}
namespace GalraLio.PowerMiners.Config {
    public class GeneralConfigs  {
        [global::GalraLio.Data.RemoteConfiguration.ConfigJsonProperty(Key="online")]
        public global::GalraLio.PowerMiners.Config.OnlineConfig OnlineConfig { get; set; }
    }
    public class OnlineConfig  {
        public bool AllowOfflinePlay { get; set; }
    }
}
namespace Fenradex.Auth {
    public interface IAuthenticator {
        global::System.Threading.Tasks.Task Authenticate();
        global::System.Threading.Tasks.Task<bool> SyncWithRemote();
    }
}
namespace Fenradex.Core {
    public interface IGameStartedListener {
        void OnGameStarted();
    }
}
namespace Fenradex.Core.Features {
    public interface IFeatureSet  {
        void RegisterFeature(global::Fenradex.Core.Features.GameFeature feature);
        global::Fenradex.Core.Features.GameFeature GetFeature<T>() where T : global::Fenradex.Core.Features.GameFeature;
        global::Fenradex.Core.Features.GameFeature GetFeatureById(string id);
    }
    public interface IFeatureSuspender  {
        void ProcessSuspendedFeatures(global::System.Collections.Generic.List<global::Fenradex.Core.Features.GameFeature> features);
        void SetFeatureSuspendedTo(string featureId, bool value);
    }
}
namespace Fenradex.Core.Time {
    public interface IDateTime  {
        global::System.DateTime UtcNow { get; }
    }
}
namespace Fenradex.Player {
    public interface IPlayerNameProvider  {
        global::System.Threading.Tasks.Task<string> LoadName();
        global::System.Threading.Tasks.Task<global::Fenradex.Player.UpdateNameResult> UpdateName(string name);
        global::System.Threading.Tasks.Task Init();
        event global::System.Action Updated;
    }
    public interface IPlayerNameValidator  {
        global::System.Threading.Tasks.Task<global::Fenradex.Player.UpdateNameResult> Validate(string name);
    }
}
namespace Fenradex.Rewards.Compensation {
    public interface ISaveConversionCompensator  {
        global::System.Threading.Tasks.Task TryGiveCompensation();
    }
}
namespace GalraLio.Core.PlatformSpecific {
    public interface IGameAnalyticsKeysProvider  {
        string GameAnalyticsGameKey { get; }
        string GameAnalyticsGameSecret { get; }
    }
    public interface IReviewOpener  {
        void RequestReview();
    }
    public interface IStoreOpener  {
        void OpenStore();
    }
}
namespace GalraLio.Modules {
    public interface IAddonInstaller  {
        global::GalraLio.Modules.IContextInstaller ContextInstaller { get; }
        global::GalraLio.Modules.ILogicComponentInitializer LogicInitializer { get; }
        global::LanvoVel.Shared.Utils.Priority Priority { get; }
        string Name { get; }
    }
    public interface IContextInstaller  {
        void ExecuteAfterBind(global::strange.extensions.injector.api.IInjectionBinder injectionBinder, global::strange.extensions.command.api.ICommandBinder commandBinder);
    }
    public interface ILogicComponentInitializer  {
        void Prepare();
    }
}
namespace GalraLio.Networking {
    public enum InternetStatus  {
        Available = 0,
        Unavailable = 1,
    }
}
namespace GalraLio.PowerMiners.Game.Flow {
    public static class SaveOrigin  {
        public  const string Local = "Offline";
        public  const string Remote = "Online";
    }
}
namespace GalraLio.PowerMiners.Views.Carousel {
    public enum CarouselPlateType  {
        Shop = 0,
        Mine = 1,
        Town = 2,
        Map = 3,
    }
}
namespace GalraLio.PowerMiners.Views.Ui.TopNotifications {
    public interface ITopNotificationsService  {
        void QueueNotification(global::GalraLio.PowerMiners.Views.Ui.TopNotifications.TopNotification notification);
    }
}
namespace GalraLio.Shared.Core {
    public interface IScheduler  {
        global::GalraLio.Shared.Core.ScheduledAction ScheduleIn(global::System.TimeSpan delay, global::System.Action action);
        global::GalraLio.Shared.Core.ScheduledAction ScheduleTo(global::System.DateTime time, global::System.Action action);
    }
    public interface ITutorialChecker  {
        bool IsAnyTutorialRunning { get; }
    }
    public struct SupportedVersion  {
        public global::System.Version Minimal;
        public global::System.Version Required;
    }
}
namespace GalraLio.Shared.Core.Content {
    public interface ILocalResourcesProvider  {
        global::System.Threading.Tasks.Task<global::UnityEngine.Sprite> GetSpriteAsync(string id);
        global::System.Threading.Tasks.Task<global::UnityEngine.GameObject> GetGameObjectAsync(string id);
        void DropCache();
    }
}
namespace GalraLio.Shared.Dragging {
    public interface ITappable  {
        global::LanvoVel.Shared.Utils.Priority TapPriority { get; }
        bool OnTap();
    }
}
namespace GalraLio.Shared.Player {
    public interface IPlayerAvatarProvider  {
        global::System.Threading.Tasks.Task<global::UnityEngine.Sprite> GetAvatar();
        global::System.Threading.Tasks.Task Init();
        event global::System.Action Updated;
    }
}
namespace GalraLio.Shared.Pooling {
    internal interface IComponentPool<TPrefab> : global::GalraLio.Shared.Pooling.IComponentPool where TPrefab : global::UnityEngine.Component {
        TPrefab Spawn(TPrefab prefab, string id, global::UnityEngine.Transform parent = default(global::UnityEngine.Transform));
        void Despawn(TPrefab obj, string id);
        void ClearAll();
        void Clear(string id);
    }
    public interface IPooler  {
        T Spawn<T>(T prefab, global::UnityEngine.Transform parent = default(global::UnityEngine.Transform)) where T : global::UnityEngine.Component;
        void Despawn<T>(T obj) where T : global::UnityEngine.Component;
        void RegisterSettings<T>(global::GalraLio.Shared.Pooling.PoolSettings settings) where T : global::UnityEngine.Component;
        void Clear<T>() where T : global::UnityEngine.Component;
    }
    public interface IResetable  {
        void Reset();
    }
}
namespace GalraLio.Shared.Sounds {
    public interface ISounds  {
        bool SoundsEnabled { get; set; }
        bool MusicEnabled { get; set; }
        void PlayTheme(global::UnityEngine.AudioClip clip);
        void PlaySound(global::UnityEngine.AudioClip clip, float volume = 1, float delay = 0);
        void Mute();
        void Unmute();
    }
}
namespace GalraLio.Shared.Ui {
    public interface IWindowsChecker {
        bool IsAnyWindowsOpened { get; }
        bool IsWindowOpened<T>() where T : global::LanvoVel.Shared.Ui.Window;
    }
}
namespace GalraLio.Shared.Utils.Loading {
    public enum LoadingStageType  {
        Connecting = 0,
        LoggingIn = 1,
        LoadingScene = 2,
        PreparingGame = 3,
    }
}
namespace GalraLio.Shared.Views.UI {
    public enum BaseDirection  {
        Vertical = 0,
        Horizontal = 1,
    }
    public interface IUiDragGoal  {
        void OnElementEnter();
        void OnElementExit();
        float AttractionFor(global::GalraLio.Shared.Views.UI.UiDraggable draggable);
    }
    public enum Offset  {
        None = 0,
        Circular = 1,
    }
}
namespace LanvoVel.Frame.Shared.Utils.RuntimeOptions {
    [global::strange.extensions.injector.api.ImplementedBy(typeof(global::LanvoVel.Frame.Shared.Utils.RuntimeOptions.RuntimeOptions), global::strange.extensions.injector.api.InjectionBindingScope.SINGLE_CONTEXT)]
    public interface IRuntimeOptions  {
        void AddOption(global::LanvoVel.Frame.Shared.Utils.RuntimeOptions.RuntimeOption option);
        global::System.Collections.Generic.List<global::LanvoVel.Frame.Shared.Utils.RuntimeOptions.RuntimeOption> Options { get; }
    }
}
namespace LanvoVel.Frame.Utils {
    public static class Scenes  {
        public  const string Loader = "Loader";
        public  const string Splash = "Splash";
        public  const string Menu = "Menu";
        public  const string Game = "Game";
    }
}
namespace LanvoVel.FrameClient.Shared.Utils.Session {
    public interface ISessionCookie  {
        void SetSession(global::LanvoVel.FrameClient.Shared.Utils.Session.SessionDate date);
        global::LanvoVel.FrameClient.Shared.Utils.Session.SessionDate GetSessionData();
    }
}
namespace LanvoVel.Shared.Networking {
    public enum ConnectionStatus  {
        NotInitialized = 0,
        Connected = 1,
        Disconnected = 2,
    }
}
namespace LanvoVel.Shared.Networking.Tcp {
    public interface IMessageEncoder  {
        global::LanvoVel.Shared.Networking.Tcp.Envelope Encode(global::Google.Protobuf.IMessage message, int packageId);
        bool CanDecode(global::System.Byte type);
        global::Google.Protobuf.IMessage DecodeToMessage(global::System.Byte code, global::System.Byte[] data);
        global::LanvoVel.Shared.Networking.Tcp.ServerCommand DecodeToCommand(global::System.Byte code, global::System.Byte[] data);
    }
    public interface INetworkInterface  {
        global::System.Threading.Tasks.Task StartClient(string address, int port);
        void Send<T>(global::Google.Protobuf.IMessage message, global::System.Action<T> callback) where T : class, global::Google.Protobuf.IMessage;
        void Send(global::Google.Protobuf.IMessage message);
        void StopClient();
    }
}
namespace LanvoVel.Shared.Ui {
    public interface IFolowee  {
        global::System.Nullable<UnityEngine.Vector3> Anchor { get; }
    }
    public enum UiRootType  {
        Global = 0,
        Local = 1,
        AboveUi = Global,
        Overlay = Global,
        Main = Global,
        Windows = Local,
        Window = Local,
        Gameplay = Local,
        Popup = Local,
        Common = Local,
        MAIN_UI = Local,
        StaticPopupLow = Local,
    }
}
