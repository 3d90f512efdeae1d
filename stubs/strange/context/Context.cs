// Working replacement for StrangeIoC: the base context (first-context registry, start-up order:
// constructor -> addCoreComponents; Start() -> instantiateCoreComponents, mapBindings, postBindings, Launch).
using System.Collections.Generic;
using strange.extensions.context.api;

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        /// <summary>The root context: views with no ContextView above them register here; its children share its cross-context binder.</summary>
        public static IContext firstContext;

        private readonly List<IContext> children = new List<IContext>();
        protected bool autoStartup;

        public Context()
        {
        }

        public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        public Context(object view, ContextStartupFlags flags)
        {
            if (firstContext == null || IsGone(firstContext.GetContextView())) firstContext = this;
            else firstContext.AddContext(this);
            SetContextView(view);
            addCoreComponents();
            autoStartup = (flags & ContextStartupFlags.MANUAL_LAUNCH) != ContextStartupFlags.MANUAL_LAUNCH;
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) != ContextStartupFlags.MANUAL_MAPPING) Start();
        }

        /// <summary>The view's GameObject for a MonoBehaviour view, else the view object itself.</summary>
        public object contextView { get; set; }

        public virtual IContext SetContextView(object view)
        {
            UnityEngine.Component component = view as UnityEngine.Component;
            contextView = component != null ? (object)component.gameObject : view;
            return this;
        }

        public virtual object GetContextView() { return contextView; }

        public virtual IContext Start()
        {
            instantiateCoreComponents();
            mapBindings();
            postBindings();
            if (autoStartup) Launch();
            return this;
        }

        public virtual void Launch() { }

        protected virtual void addCoreComponents() { }
        protected virtual void instantiateCoreComponents() { }
        protected virtual void mapBindings() { }
        protected virtual void postBindings() { }

        public virtual IContext AddContext(IContext context)
        {
            if (context != this && !children.Contains(context)) children.Add(context);
            return this;
        }

        /// <summary>Calls the context's OnRemove; removing the first context clears firstContext.</summary>
        public virtual IContext RemoveContext(IContext context)
        {
            children.Remove(context);
            if (context == firstContext) firstContext = null;
            context.OnRemove();
            return this;
        }

        public virtual void OnRemove() { }

        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }

        private static bool IsGone(object view)
        {
            UnityEngine.Object unityObject = view as UnityEngine.Object;
            return view == null || (unityObject != null && unityObject == null);
        }
    }
}
