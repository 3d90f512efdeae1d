// Working replacement for StrangeIoC: context API (context and context-view interfaces, start-up flags, keys).
using System;

namespace strange.extensions.context.api
{
    /// <summary>AUTOMATIC: the constructor maps bindings and launches. MANUAL_MAPPING: call Start() yourself.
    /// MANUAL_LAUNCH: Start() maps bindings but does not call Launch().</summary>
    [Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
        MANUAL_MAPPING = 1,
        MANUAL_LAUNCH = 2
    }

    /// <summary>Names of the context's own bindings.</summary>
    public enum ContextKeys
    {
        CONTEXT,
        CONTEXT_VIEW
    }

    public interface IContext
    {
        IContext Start();
        void Launch();
        IContext AddContext(IContext context);
        IContext RemoveContext(IContext context);
        void OnRemove();
        void AddView(object view);
        void RemoveView(object view);
        object GetContextView();
    }

    public interface IContextView
    {
        IContext context { get; set; }
    }
}
