// Working replacement for StrangeIoC: the signal command binder. Bind<TSignal>() binds the signal as a singleton
// (if not bound yet) and listens to it; each dispatch creates the bound commands, injects them with the context
// binder plus the dispatched arguments (bound by the signal's parameter types), and runs them — in sequence
// (each waits for the previous one's Release) or in parallel. Exceptions are logged and stop the sequence.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.api;

namespace strange.extensions.command.impl
{
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();

        public SignalCommandBinder(IInjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
        }

        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinding Bind<T>() { return Bind(typeof(T)); }

        public ICommandBinding Bind(Type signalType)
        {
            lock (bindings)
            {
                CommandBinding binding;
                if (bindings.TryGetValue(signalType, out binding)) return binding;
                if (!typeof(IBaseSignal).IsAssignableFrom(signalType))
                    throw new CommandException("Command binder: " + signalType.FullName + " is not a signal.");
                if (injectionBinder.GetBinding(signalType) == null) injectionBinder.Bind(signalType).ToSingleton();
                IBaseSignal signal = (IBaseSignal)injectionBinder.GetInstance(signalType);
                binding = new CommandBinding(this, signalType, signal);
                signal.AddListener(binding.OnDispatch);
                bindings[signalType] = binding;
                return binding;
            }
        }

        public ICommandBinding GetBinding<T>() { return GetBinding(typeof(T)); }

        public ICommandBinding GetBinding(Type signalType)
        {
            lock (bindings)
            {
                CommandBinding binding;
                return bindings.TryGetValue(signalType, out binding) ? binding : null;
            }
        }

        public void Unbind<T>() { Unbind(typeof(T)); }

        public void Unbind(Type signalType)
        {
            lock (bindings)
            {
                CommandBinding binding;
                if (!bindings.TryGetValue(signalType, out binding)) return;
                binding.signal.RemoveListener(binding.OnDispatch);
                bindings.Remove(signalType);
            }
        }

        /// <summary>Creates one command, injected with the context binder and the signal's arguments.</summary>
        internal ICommand CreateCommand(Type commandType, IDictionary<Type, object> args)
        {
            ICommand command = (ICommand)Activator.CreateInstance(commandType);
            command.injectionBinder = injectionBinder;
            command.commandBinder = this;
            Injector injector = injectionBinder.injector as Injector;
            if (injector != null) injector.InjectWith(command, args);
            else injectionBinder.injector.Inject(command, false);
            return command;
        }
    }

    public class CommandBinding : ICommandBinding
    {
        private readonly SignalCommandBinder binder;
        private readonly List<Type> commands = new List<Type>();
        internal readonly IBaseSignal signal;

        public CommandBinding(SignalCommandBinder binder, Type signalType, IBaseSignal signal)
        {
            this.binder = binder;
            this.signalType = signalType;
            this.signal = signal;
        }

        public Type signalType { get; private set; }
        public bool isSequence { get; private set; }
        public bool isOneOff { get; private set; }
        public bool isPooled { get; private set; }

        public ICommandBinding To<T>() { return To(typeof(T)); }

        public ICommandBinding To(Type commandType)
        {
            if (!typeof(ICommand).IsAssignableFrom(commandType))
                throw new CommandException("Command binder: " + commandType.FullName + " bound to " + signalType.Name + " is not a command.");
            lock (commands) commands.Add(commandType);
            return this;
        }

        public ICommandBinding InSequence() { isSequence = true; return this; }
        public ICommandBinding InParallel() { isSequence = false; return this; }
        public ICommandBinding Once() { isOneOff = true; return this; }

        /// <summary>Accepted for compatibility; commands are always created fresh.</summary>
        public ICommandBinding Pooled() { isPooled = true; return this; }

        internal void OnDispatch(IBaseSignal source, object[] args)
        {
            if (isOneOff) binder.Unbind(signalType);
            Dictionary<Type, object> byType = new Dictionary<Type, object>();
            List<Type> types = source.GetTypes();
            for (int i = 0; i < types.Count && args != null && i < args.Length; i++)
                if (!byType.ContainsKey(types[i])) byType[types[i]] = args[i];
            Type[] list;
            lock (commands) list = commands.ToArray();
            new CommandRun(binder, signalType, list, byType, isSequence).Start();
        }
    }

    /// <summary>One dispatch's worth of commands.</summary>
    internal sealed class CommandRun
    {
        private readonly SignalCommandBinder binder;
        private readonly Type signalType;
        private readonly Type[] commands;
        private readonly IDictionary<Type, object> args;
        private readonly bool sequence;
        private int next;
        private ICommand waiting;
        private bool stopped;

        public CommandRun(SignalCommandBinder binder, Type signalType, Type[] commands, IDictionary<Type, object> args, bool sequence)
        {
            this.binder = binder;
            this.signalType = signalType;
            this.commands = commands;
            this.args = args;
            this.sequence = sequence;
        }

        public void Start()
        {
            if (!sequence)
            {
                foreach (Type type in commands) Run(type);
                return;
            }
            RunSequence();
        }

        private void RunSequence()
        {
            while (true)
            {
                Type type;
                lock (this)
                {
                    if (stopped || next >= commands.Length) return;
                    type = commands[next++];
                }
                ICommand command = Run(type);
                lock (this)
                {
                    if (command == null) stopped = true;
                    if (stopped) return;
                    if (command.retain)
                    {
                        waiting = command;
                        return;
                    }
                }
            }
        }

        /// <summary>Creates and executes one command; null when it threw or failed.</summary>
        private ICommand Run(Type type)
        {
            ICommand command = null;
            // In Strange an exception from Execute reaches the signal's dispatch call, but here it
            // is caught and logged.
            try
            {
                command = binder.CreateCommand(type, args);
                Command concrete = command as Command;
                if (concrete != null) concrete.run = this;
                command.Execute();
                return command;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(new CommandException("Command " + type.FullName + " (signal " + signalType.FullName + ") failed" +
                                                                    (sequence ? "; the rest of the sequence is skipped." : "."), e));
                return null;
            }
        }

        public void Released(ICommand command)
        {
            if (!sequence) return;
            lock (this)
            {
                if (waiting != command) return;
                waiting = null;
            }
            RunSequence();
        }

        public void Failed(ICommand command)
        {
            if (!sequence) return;
            lock (this)
            {
                stopped = true;
                waiting = null;
            }
        }
    }
}
