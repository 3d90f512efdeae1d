/*
 * Opens a host window with localized text and display options, and keeps its step running until
 * that window begins closing.
 */
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.Shared;
using GalraLio.PowerMiners.Tutorial.Views.Windows;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class ShowHostTutorialAction : ScriptableTutorialAction
    {
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        public string LocKey { get; set; }
        public bool ShowBack { get; set; }
        public bool GoldAvatar { get; set; }
        public bool ShowFromRight { get; set; }

        protected override Task ExecuteInternal()
        {
            // The returned task completes only when the window's Closing event fires, so a
            // sequential step stays here until the window closes. LocKey is localized at
            // execution, not when the step was built.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            UiBuilder.CreateWindowWithOptions<HostWindow>(new HostWindowOptions
            {
                Text = L10n.Localize(LocKey),
                ShowBackground = ShowBack,
                GoldHost = GoldAvatar,
                ShowFromRight = ShowFromRight
            }).Closing += () => { tcs.SetResult(true); };
            return tcs.Task;
        }
    }
}
