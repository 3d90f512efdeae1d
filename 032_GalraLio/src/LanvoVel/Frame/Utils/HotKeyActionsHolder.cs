using System.Collections.Generic;
using LanvoVel.Shared.Strange;
using strange.extensions.injector.api;

namespace LanvoVel.Frame.Utils
{
    /// <summary>
    /// Keeps the installers' debug actions and checks their input every frame. An action is
    /// injected when it first runs, so it may use bindings made after it was added.
    /// </summary>
    [Implements]
    public class HotKeyActionsHolder
    {
        private readonly List<DebugAction> actions = new List<DebugAction>();
        private readonly HashSet<DebugAction> injected = new HashSet<DebugAction>();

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
            actions.Add(action);
        }

        private void CheckInput()
        {
            foreach (var action in actions.ToArray())
            {
                if (!action.IsTriggered())
                    continue;

                if (injected.Add(action))
                    InjectionBinder.injector.Inject(action, false);
                action.Action?.Invoke();
            }
        }
    }
}
