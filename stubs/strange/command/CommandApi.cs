// Working replacement for StrangeIoC: command API (command, command binder and binding interfaces, exception).
using System;
using strange.extensions.injector.api;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();
        void Retain();
        void Release();
        void Fail();
        void Cancel();
        bool retain { get; }
        bool cancelled { get; }
        IInjectionBinder injectionBinder { get; set; }
        ICommandBinder commandBinder { get; set; }
    }

    public interface ICommandBinding
    {
        Type signalType { get; }
        ICommandBinding To<T>();
        ICommandBinding To(Type commandType);
        ICommandBinding InSequence();
        ICommandBinding InParallel();
        ICommandBinding Once();
        ICommandBinding Pooled();
        bool isSequence { get; }
        bool isOneOff { get; }
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
        ICommandBinding Bind(Type signalType);
        ICommandBinding GetBinding<T>();
        ICommandBinding GetBinding(Type signalType);
        void Unbind<T>();
        void Unbind(Type signalType);
    }

    /// <summary>
    /// Unlike StrangeIoC, whose CommandException carries a CommandExceptionType, this stub's
    /// exception takes only a message and an optional inner exception.
    /// </summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
        public CommandException(string message, Exception inner) : base(message, inner) { }
    }
}
