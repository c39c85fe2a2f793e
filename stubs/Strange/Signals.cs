// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): BaseSignal and Signal with 0 to 4 parameters.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Base of every signal. Besides its typed listeners, a signal calls the command listeners that a
    /// SignalCommandBinder attaches, with the dispatched values.
    /// </summary>
    public class BaseSignal
    {
        private readonly List<Action<object[]>> _commandListeners = new List<Action<object[]>>();

        /// <summary>
        /// The declared parameter types, in order; commands receive the dispatched values by them.
        /// </summary>
        internal virtual Type[] GetParameterTypes()
        {
            return Type.EmptyTypes;
        }

        internal void AddCommandListener(Action<object[]> listener)
        {
            _commandListeners.Add(listener);
        }

        internal void RemoveCommandListener(Action<object[]> listener)
        {
            _commandListeners.Remove(listener);
        }

        internal void DispatchToCommands(object[] values)
        {
            foreach (Action<object[]> listener in _commandListeners.ToArray())
            {
                listener(values);
            }
        }
    }

    public class Signal : BaseSignal
    {
        private readonly List<Action> _listeners = new List<Action>();

        /// <summary>
        /// Adds the callback once; adding the same callback again does nothing.
        /// </summary>
        public void AddListener(Action callback)
        {
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        public void RemoveListener(Action callback)
        {
            _listeners.Remove(callback);
        }

        /// <summary>
        /// Calls the listeners in the order they were added, then the bound commands. A listener added
        /// during a dispatch is first called by the next one; one removed during a dispatch is not
        /// called any more.
        /// </summary>
        public void Dispatch()
        {
            foreach (Action listener in _listeners.ToArray())
            {
                if (_listeners.Contains(listener))
                {
                    listener();
                }
            }
            DispatchToCommands(new object[0]);
        }
    }

    public class Signal<T1> : BaseSignal
    {
        private readonly List<Action<T1>> _listeners = new List<Action<T1>>();

        /// <summary>
        /// Adds the callback once; adding the same callback again does nothing.
        /// </summary>
        public void AddListener(Action<T1> callback)
        {
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        public void RemoveListener(Action<T1> callback)
        {
            _listeners.Remove(callback);
        }

        /// <summary>
        /// Calls the listeners in the order they were added, then the bound commands. A listener added
        /// during a dispatch is first called by the next one; one removed during a dispatch is not
        /// called any more.
        /// </summary>
        public void Dispatch(T1 type1)
        {
            foreach (Action<T1> listener in _listeners.ToArray())
            {
                if (_listeners.Contains(listener))
                {
                    listener(type1);
                }
            }
            DispatchToCommands(new object[] { type1 });
        }

        internal override Type[] GetParameterTypes()
        {
            return new Type[] { typeof(T1) };
        }
    }

    public class Signal<T1, T2> : BaseSignal
    {
        private readonly List<Action<T1, T2>> _listeners = new List<Action<T1, T2>>();

        /// <summary>
        /// Adds the callback once; adding the same callback again does nothing.
        /// </summary>
        public void AddListener(Action<T1, T2> callback)
        {
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        public void RemoveListener(Action<T1, T2> callback)
        {
            _listeners.Remove(callback);
        }

        /// <summary>
        /// Calls the listeners in the order they were added, then the bound commands. A listener added
        /// during a dispatch is first called by the next one; one removed during a dispatch is not
        /// called any more.
        /// </summary>
        public void Dispatch(T1 type1, T2 type2)
        {
            foreach (Action<T1, T2> listener in _listeners.ToArray())
            {
                if (_listeners.Contains(listener))
                {
                    listener(type1, type2);
                }
            }
            DispatchToCommands(new object[] { type1, type2 });
        }

        internal override Type[] GetParameterTypes()
        {
            return new Type[] { typeof(T1), typeof(T2) };
        }
    }

    public class Signal<T1, T2, T3> : BaseSignal
    {
        private readonly List<Action<T1, T2, T3>> _listeners = new List<Action<T1, T2, T3>>();

        /// <summary>
        /// Adds the callback once; adding the same callback again does nothing.
        /// </summary>
        public void AddListener(Action<T1, T2, T3> callback)
        {
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        public void RemoveListener(Action<T1, T2, T3> callback)
        {
            _listeners.Remove(callback);
        }

        /// <summary>
        /// Calls the listeners in the order they were added, then the bound commands. A listener added
        /// during a dispatch is first called by the next one; one removed during a dispatch is not
        /// called any more.
        /// </summary>
        public void Dispatch(T1 type1, T2 type2, T3 type3)
        {
            foreach (Action<T1, T2, T3> listener in _listeners.ToArray())
            {
                if (_listeners.Contains(listener))
                {
                    listener(type1, type2, type3);
                }
            }
            DispatchToCommands(new object[] { type1, type2, type3 });
        }

        internal override Type[] GetParameterTypes()
        {
            return new Type[] { typeof(T1), typeof(T2), typeof(T3) };
        }
    }

    public class Signal<T1, T2, T3, T4> : BaseSignal
    {
        /// <summary>
        /// Calls the bound commands.
        /// </summary>
        public void Dispatch(T1 type1, T2 type2, T3 type3, T4 type4)
        {
            DispatchToCommands(new object[] { type1, type2, type3, type4 });
        }

        internal override Type[] GetParameterTypes()
        {
            return new Type[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) };
        }
    }
}
