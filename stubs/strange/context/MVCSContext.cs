// Working replacement for StrangeIoC: MVCSContext (injection, signal-command and implicit binders; the
// cross-context binder shared with the first context; views are injected once the bindings are mapped, each with
// the views below it that have not registered yet, inactive ones included, as Strange's mediation binder does).
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.implicitBind.api;
using strange.extensions.implicitBind.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class MVCSContext : Context
    {
        private readonly List<object> pendingViews = new List<object>();
        private bool bindingsMapped;

        public MVCSContext()
        {
        }

        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        public IInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IImplicitBinder implicitBinder { get; set; }

        /// <summary>Holds the CrossContext() bindings; one instance, made by the first context and shared by the others.</summary>
        public IInjectionBinder crossContextBinder { get; set; }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            MVCSContext first = firstContext as MVCSContext;
            crossContextBinder = first != null && first != this && first.crossContextBinder != null ? first.crossContextBinder : new InjectionBinder();
            injectionBinder = new InjectionBinder { CrossContextBinder = crossContextBinder };
            commandBinder = new SignalCommandBinder(injectionBinder);
            implicitBinder = new ImplicitBinder(injectionBinder);

            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<ICommandBinder>().ToValue(commandBinder);
            injectionBinder.Bind<IImplicitBinder>().ToValue(implicitBinder);
            injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
            if (contextView != null) injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
        }

        /// <summary>Views that registered before the bindings existed are injected now.</summary>
        protected override void postBindings()
        {
            base.postBindings();
            bindingsMapped = true;
            object[] waiting = pendingViews.ToArray();
            pendingViews.Clear();
            foreach (object view in waiting) InjectViewAndChildren(view);
        }

        /// <summary>Injects the view (then its [PostConstruct] runs); waits until the bindings are mapped.</summary>
        public override void AddView(object view)
        {
            if (!bindingsMapped)
            {
                if (!pendingViews.Contains(view)) pendingViews.Add(view);
                return;
            }
            InjectViewAndChildren(view);
        }

        /// <summary>The views below the view (inactive ones too) that have not registered are injected first and
        /// count as registered, so a child view enabled later is injected before its OnEnable.</summary>
        private void InjectViewAndChildren(object view)
        {
            MonoBehaviour mono = view as MonoBehaviour;
            if (mono != null)
            {
                Component[] views = mono.GetComponentsInChildren(typeof(IView), true);
                for (int i = views.Length - 1; i >= 0; i--)
                {
                    IView child = (IView)(object)views[i];
                    if (ReferenceEquals(child, view) || (child.autoRegisterWithContext && child.registeredWithContext)) continue;
                    child.registeredWithContext = true;
                    injectionBinder.injector.Inject(child, false);
                }
            }
            injectionBinder.injector.Inject(view, false);
        }

        public override void RemoveView(object view)
        {
            pendingViews.Remove(view);
        }
    }
}
