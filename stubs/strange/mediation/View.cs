// Working replacement for StrangeIoC: mediation View. On Awake it registers with the context of the nearest
// ContextView above it; on Start (final try) with that or else the first context. Registering injects the view,
// then its [PostConstruct] methods run.
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IView
    {
        bool requiresContext { get; set; }
        bool registeredWithContext { get; set; }
        bool autoRegisterWithContext { get; }
    }
}

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour, IView
    {
        private bool requiresContextValue = true;

        public bool requiresContext { get { return requiresContextValue; } set { requiresContextValue = value; } }
        [field: System.NonSerialized] // a clone (Instantiate) registers on its own, as in Unity
        public bool registeredWithContext { get; set; }
        public virtual bool autoRegisterWithContext { get { return true; } }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext) bubbleToContext(this, false);
        }

        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext) bubbleToContext(this, true);
        }

        protected virtual void OnDestroy()
        {
            IContext context = FindContext(false);
            if (context != null) context.RemoveView(this);
        }

        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        protected virtual void bubbleToContext(MonoBehaviour view, bool finalTry)
        {
            IContext context = FindContext(finalTry);
            if (context != null)
            {
                registeredWithContext = true;
                context.AddView(view);
            }
            else if (finalTry && requiresContext)
            {
                Debug.LogWarning("View " + GetType().FullName + " on '" + name + "' found no context to register with; it is not injected.");
            }
        }

        private IContext FindContext(bool orFirst)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                ContextView contextView = t.GetComponent<ContextView>();
                if (contextView != null && contextView.context != null) return contextView.context;
            }
            return orFirst ? Context.firstContext : null;
        }
    }
}
