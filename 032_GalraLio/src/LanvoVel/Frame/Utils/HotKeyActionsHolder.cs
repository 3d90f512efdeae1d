using System.Collections.Generic;
using LanvoVel.Shared.Strange;
using strange.extensions.injector.api;

namespace LanvoVel.Frame.Utils
{
    /// <summary>
    /// Keeps the installers' debug actions, injected, and checks their input every frame.
    /// </summary>
    [Implements]
    public class HotKeyActionsHolder
    {
        private readonly List<DebugAction> actions = new List<DebugAction>();

        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        [Inject]
        public ICoroutineProvider CoroutineProvider { get; set; }

        [PostConstruct]
        public void Init()
        {
            CoroutineProvider.PerformOnUpdate(CheckInput);
        }

        public void AddAction(DebugAction action)
        {
            InjectionBinder.injector.Inject(action, false);
            actions.Add(action);
        }

        private void CheckInput()
        {
            foreach (var action in actions.ToArray())
            {
                if (action.IsTriggered())
                    action.Action?.Invoke();
            }
        }
    }
}
