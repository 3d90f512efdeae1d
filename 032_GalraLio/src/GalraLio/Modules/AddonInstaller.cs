/*
 * Base for addon installers that the DI context calls once its bindings exist. The public
 * ExecuteAfterBind first stores the injection and command binders. It then runs the subclass hook
 * and registers each hot key the subclass yields with the injected holder. Subclasses can
 * therefore use both binders inside either hook.
 */
using System.Collections.Generic;
using GalraLio.Data.RemoteConfiguration;
using LanvoVel.Frame.Utils;
using LanvoVel.Shared.Utils;

namespace GalraLio.Modules
{
    public abstract class AddonInstaller : IAddonInstaller, IContextInstaller
    {
    
        /// <summary>
        /// Null until ExecuteAfterBind runs, and RegisterObjectToConfigure depends on it being set.
        /// </summary>
        protected strange.extensions.injector.api.IInjectionBinder InjectionBinder;
        protected strange.extensions.command.api.ICommandBinder CommandBinder;

        [Inject]
        public IConfigurableProvider ConfigurableProvider { get; set; }
        
        [Inject]
        public HotKeyActionsHolder HotKeyActionsHolder { get; set; }
    
        /// <summary>
        /// Returns the instance itself, since the class also implements IContextInstaller.
        /// </summary>
        public IContextInstaller ContextInstaller => this;

        public abstract ILogicComponentInitializer LogicInitializer { get; }

        public Priority Priority => Priority.Top100;
    
        public abstract string Name { get; }

        public void ExecuteAfterBind(strange.extensions.injector.api.IInjectionBinder injectionBinder,
            strange.extensions.command.api.ICommandBinder commandBinder)
        {
            InjectionBinder = injectionBinder;
            CommandBinder = commandBinder;
            ExecuteAfterBind();
            foreach (var debugAction in ProvideHotKeys())
            {
                HotKeyActionsHolder.AddAction(debugAction);
            }
        }
    
        protected virtual void ExecuteAfterBind() {}

        protected virtual IEnumerable<DebugAction> ProvideHotKeys()
        {
            yield break;
        }

        /// <summary>
        /// Creates one T and binds it as a cross-context value. It then injects the new object's
        /// own dependencies and hands it to the configurable provider. Call it only once the
        /// binders are stored, for example from the ExecuteAfterBind hook.
        /// </summary>
        protected T RegisterObjectToConfigure<T>() where T : new()
        {
            var objectToConfigure = new T();
            InjectionBinder.Bind<T>()
                .ToValue(objectToConfigure)
                .CrossContext();
            InjectionBinder.injector.Inject(objectToConfigure, false);
            ConfigurableProvider.AddObjectToConfigure(objectToConfigure);
            return objectToConfigure;
        }
    }
}
