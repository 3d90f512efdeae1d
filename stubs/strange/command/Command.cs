// Working replacement for StrangeIoC: the command base class (Execute, Retain/Release to run asynchronously, Fail).
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
    public class Command : ICommand
    {
        /// <summary>The run (sequence or parallel batch) this command belongs to; told of Release/Fail.</summary>
        internal CommandRun run;

        /// <summary>The context's injection binder (set by the command binder before injection).</summary>
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinder commandBinder { get; set; }

        /// <summary>True between Retain() and Release()/Fail(): a sequence waits for it.</summary>
        public bool retain { get; private set; }

        public bool cancelled { get; private set; }

        public virtual void Execute()
        {
            throw new CommandException(GetType().FullName + " must override Execute().");
        }

        public void Retain()
        {
            retain = true;
        }

        /// <summary>Ends a retained command; in a sequence the next command starts.</summary>
        public void Release()
        {
            retain = false;
            if (run != null) run.Released(this);
        }

        /// <summary>Ends the command as failed; a sequence stops here.</summary>
        public void Fail()
        {
            retain = false;
            if (run != null) run.Failed(this);
        }

        public void Cancel()
        {
            cancelled = true;
        }
    }
}
