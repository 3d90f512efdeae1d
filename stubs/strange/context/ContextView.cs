// Working replacement for StrangeIoC: ContextView, the MonoBehaviour that holds a context; destroying it removes the context.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour, IContextView
    {
        [field: System.NonSerialized]
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context == null) return;
            if (Context.firstContext != null) Context.firstContext.RemoveContext(context);
            else context.OnRemove();
        }
    }
}
