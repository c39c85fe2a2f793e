// Stand-in for StrangeIoC's commands (strange.extensions.command.api/.impl): Command, ICommandBinder and SignalCommandBinder.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        /// <summary>
        /// The command binding of the signal type T; binding the same signal again returns the same binding.
        /// </summary>
        ICommandBinding Bind<T>();

        /// <summary>
        /// Drops the commands bound to a signal; the key is the signal type or the signal itself.
        /// </summary>
        void Unbind(object key);
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();

        ICommandBinding Pooled();

        ICommandBinding InSequence();
    }
}

namespace strange.extensions.command.impl
{
    /// <summary>
    /// A unit of work run by a signal. Retain keeps a command of a sequence running after Execute
    /// returns, and holds the next command until Release is called.
    /// </summary>
    public class Command
    {
        // Set by the binder while the command holds a sequence.
        internal Action<Command> releaseHandler;

        [Inject]
        public ICommandBinder commandBinder { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public bool retain { get; private set; }

        /// <summary>
        /// Every command run by a signal overrides this.
        /// </summary>
        public virtual void Execute()
        {
            throw new InvalidOperationException(GetType().FullName + " must override Execute.");
        }

        public void Retain()
        {
            retain = true;
        }

        public void Release()
        {
            retain = false;
            if (releaseHandler != null)
            {
                releaseHandler(this);
            }
        }
    }

    internal class SignalCommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool inSequence;
        internal BaseSignal signal;
        internal Action<object[]> listener;

        public ICommandBinding To<T>()
        {
            commands.Add(typeof(T));
            return this;
        }

        /// <summary>
        /// Accepted for StrangeIoC compatibility; every dispatch creates fresh commands.
        /// </summary>
        public ICommandBinding Pooled()
        {
            return this;
        }

        public ICommandBinding InSequence()
        {
            inSequence = true;
            return this;
        }
    }

    /// <summary>
    /// Runs the commands bound to a signal each time it is dispatched. The signal is taken from the
    /// injection binder (bound as a singleton if it was not bound yet), so every injection of the
    /// signal type gets the instance that runs the commands.
    /// </summary>
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly Dictionary<Type, SignalCommandBinding> _bindings = new Dictionary<Type, SignalCommandBinding>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinding Bind<T>()
        {
            SignalCommandBinding binding;
            if (_bindings.TryGetValue(typeof(T), out binding))
            {
                return binding;
            }
            InjectionBinder binder = (InjectionBinder)injectionBinder;
            if (!binder.HasBinding(typeof(T)))
            {
                binder.Bind<T>().ToSingleton();
            }
            BaseSignal signal = (BaseSignal)binder.GetInstance(typeof(T));
            binding = new SignalCommandBinding();
            _bindings[typeof(T)] = binding;
            binding.listener = values => ReactTo(binding, signal, values);
            binding.signal = signal;
            signal.AddCommandListener(binding.listener);
            return binding;
        }

        public void Unbind(object key)
        {
            Type type = key as Type ?? key.GetType();
            SignalCommandBinding binding;
            if (_bindings.TryGetValue(type, out binding))
            {
                binding.signal.RemoveCommandListener(binding.listener);
                _bindings.Remove(type);
            }
        }

        private void ReactTo(SignalCommandBinding binding, BaseSignal signal, object[] values)
        {
            Type[] commands = binding.commands.ToArray();
            if (binding.inSequence)
            {
                new Sequence(this, commands, signal, values).Next();
                return;
            }
            foreach (Type commandType in commands)
            {
                CreateCommand(commandType, signal, values).Execute();
            }
        }

        /// <summary>
        /// Creates the command through the injection binder, with each dispatched value bound to its
        /// declared type while the command is injected.
        /// </summary>
        private Command CreateCommand(Type commandType, BaseSignal signal, object[] values)
        {
            Type[] types = signal.GetParameterTypes();
            for (int i = 0; i < types.Length; i++)
            {
                if (Array.IndexOf(types, types[i]) < i)
                {
                    throw new InjectionException(signal.GetType().FullName + " dispatches more than one value of type " + types[i].FullName
                        + ", so " + commandType.FullName + " cannot receive them by type.");
                }
            }
            InjectionBinder binder = (InjectionBinder)injectionBinder;
            InjectionBinding[] previous = new InjectionBinding[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                previous[i] = binder.GetOwnBinding(types[i]);
            }
            try
            {
                for (int i = 0; i < types.Length; i++)
                {
                    binder.BindValue(types[i], values[i]);
                }
                return (Command)binder.GetInstance(commandType);
            }
            finally
            {
                for (int i = 0; i < types.Length; i++)
                {
                    binder.SetOwnBinding(types[i], previous[i]);
                }
            }
        }

        /// <summary>
        /// One run of a sequence: each command starts when the previous one has finished, that is
        /// when its Execute returned without Retain, or later when it called Release.
        /// </summary>
        private class Sequence
        {
            private readonly SignalCommandBinder _binder;
            private readonly Type[] _commands;
            private readonly BaseSignal _signal;
            private readonly object[] _values;
            private int _index;
            private Command _executing;
            private Command _waitingFor;

            public Sequence(SignalCommandBinder binder, Type[] commands, BaseSignal signal, object[] values)
            {
                _binder = binder;
                _commands = commands;
                _signal = signal;
                _values = values;
            }

            public void Next()
            {
                while (_index < _commands.Length)
                {
                    Command command = _binder.CreateCommand(_commands[_index], _signal, _values);
                    _index++;
                    command.releaseHandler = OnRelease;
                    _executing = command;
                    try
                    {
                        command.Execute();
                    }
                    finally
                    {
                        _executing = null;
                    }
                    if (command.retain)
                    {
                        _waitingFor = command;
                        return;
                    }
                    command.releaseHandler = null;
                }
            }

            private void OnRelease(Command command)
            {
                // A Release inside Execute is seen by Next itself when Execute returns.
                if (command == _executing || command != _waitingFor)
                {
                    return;
                }
                _waitingFor = null;
                command.releaseHandler = null;
                Next();
            }
        }
    }
}
