// Stand-in for StrangeIoC's injector (strange.extensions.injector.api/.impl): bindings, singletons, values, cross-context and [Inject] filling.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.framework.api;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        /// <summary>
        /// Fills the target's [Inject] members, runs its [PostConstruct] methods and returns it.
        /// </summary>
        object Inject(object target);
    }

    /// <summary>
    /// Only these six binding calls exist here. StrangeIoC's injection binding also offers named
    /// bindings through ToName, and code here cannot use them.
    /// </summary>
    public interface IInjectionBinding
    {
        IInjectionBinding Bind<T>();

        IInjectionBinding To<T>();

        IInjectionBinding To(object o);

        IInjectionBinding ToValue(object o);

        IInjectionBinding ToSingleton();

        IInjectionBinding CrossContext();
    }

    public interface IInjectionBinder : IInstanceProvider
    {
        IInjector injector { get; }

        IInjectionBinding Bind<T>();

        /// <summary>
        /// The binding the key resolves through here (this context's own or a cross-context one),
        /// or null.
        /// </summary>
        IInjectionBinding GetBinding(object key);
    }
}

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// Carries a message only. StrangeIoC's InjectionException also takes an InjectionExceptionType
    /// naming the kind of failure, so a catch here can tell failures apart only by their message.
    /// </summary>
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message)
        {
        }
    }

    internal class InjectionBinding : IInjectionBinding
    {
        // The binder that made this binding builds its instances, even when another context asks.
        internal readonly InjectionBinder owner;
        internal readonly List<Type> keys = new List<Type>();
        internal Type concreteType;
        internal bool isValue;
        internal object value;
        internal bool isSingleton;
        internal bool hasInstance;
        internal object instance;
        internal bool isCrossContext;

        internal InjectionBinding(InjectionBinder owner)
        {
            this.owner = owner;
        }

        public IInjectionBinding Bind<T>()
        {
            keys.Add(typeof(T));
            owner.Register(typeof(T), this);
            if (isCrossContext && owner.crossContextBinder != null)
            {
                owner.crossContextBinder.Register(typeof(T), this);
            }
            return this;
        }

        public IInjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public IInjectionBinding To(object o)
        {
            Type type = o as Type;
            if (type != null)
            {
                concreteType = type;
                isValue = false;
                return this;
            }
            return ToValue(o);
        }

        public IInjectionBinding ToValue(object o)
        {
            isValue = true;
            value = o;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            isCrossContext = true;
            if (owner.crossContextBinder != null)
            {
                foreach (Type key in keys)
                {
                    owner.crossContextBinder.Register(key, this);
                }
            }
            return this;
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        private const BindingFlags DeclaredMembers =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Dictionary<Type, InjectionBinding> _bindings = new Dictionary<Type, InjectionBinding>();
        // Types being built right now, outermost first, to report circular dependencies.
        private readonly List<Type> _building = new List<Type>();
        private readonly Injector _injector;

        // Shared by every context of one root; null for a binder that only holds cross-context bindings.
        internal InjectionBinder crossContextBinder;

        public InjectionBinder()
        {
            _injector = new Injector(this);
        }

        public IInjector injector
        {
            get { return _injector; }
        }

        public IInjectionBinding Bind<T>()
        {
            InjectionBinding binding = new InjectionBinding(this);
            return binding.Bind<T>();
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public IInjectionBinding GetBinding(object key)
        {
            return FindBinding((Type)key);
        }

        public object GetInstance(Type key)
        {
            InjectionBinding binding = FindBinding(key);
            if (binding != null)
            {
                return binding.owner.Resolve(binding);
            }
            if (key.IsInterface || key.IsAbstract)
            {
                throw new InjectionException("No binding for " + key.FullName + ": an interface or abstract type must be bound before it is injected.");
            }
            // A concrete type with no binding is built here through its constructor and [Inject]
            // members. StrangeIoC's GetInstance instead throws an InjectionException for any key
            // that has no binding.
            return Create(key, null);
        }

        internal void Register(Type key, InjectionBinding binding)
        {
            _bindings[key] = binding;
        }

        /// <summary>
        /// This binder's own binding for the key, without the cross-context ones; null if none.
        /// </summary>
        internal InjectionBinding GetOwnBinding(Type key)
        {
            InjectionBinding binding;
            _bindings.TryGetValue(key, out binding);
            return binding;
        }

        /// <summary>
        /// Puts back a binding taken with GetOwnBinding; null removes the key.
        /// </summary>
        internal void SetOwnBinding(Type key, InjectionBinding binding)
        {
            if (binding == null)
            {
                _bindings.Remove(key);
            }
            else
            {
                _bindings[key] = binding;
            }
        }

        internal void BindValue(Type key, object value)
        {
            InjectionBinding binding = new InjectionBinding(this);
            binding.keys.Add(key);
            binding.ToValue(value);
            _bindings[key] = binding;
        }

        internal bool HasBinding(Type key)
        {
            return FindBinding(key) != null;
        }

        private InjectionBinding FindBinding(Type key)
        {
            InjectionBinding binding;
            if (_bindings.TryGetValue(key, out binding))
            {
                return binding;
            }
            if (crossContextBinder != null && crossContextBinder._bindings.TryGetValue(key, out binding))
            {
                return binding;
            }
            return null;
        }

        private object Resolve(InjectionBinding binding)
        {
            if (binding.isValue)
            {
                return binding.value;
            }
            if (binding.hasInstance)
            {
                return binding.instance;
            }
            Type type = binding.concreteType ?? binding.keys[0];
            if (type.IsInterface || type.IsAbstract)
            {
                throw new InjectionException("The binding of " + binding.keys[0].FullName + " names no concrete type to create (" + type.FullName + ").");
            }
            return Create(type, binding.isSingleton ? binding : null);
        }

        private object Create(Type type, InjectionBinding singleton)
        {
            if (_building.Contains(type))
            {
                List<string> path = new List<string>();
                for (int i = _building.IndexOf(type); i < _building.Count; i++)
                {
                    path.Add(_building[i].FullName);
                }
                path.Add(type.FullName);
                throw new InjectionException("Circular dependency while creating " + type.FullName + ": " + string.Join(" -> ", path));
            }
            _building.Add(type);
            try
            {
                object created = Construct(type);
                // A singleton is stored before its members are filled, so members may refer back to it.
                if (singleton != null)
                {
                    singleton.instance = created;
                    singleton.hasInstance = true;
                }
                InjectInto(created);
                return created;
            }
            finally
            {
                _building.RemoveAt(_building.Count - 1);
            }
        }

        private object Construct(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            if (constructors.Length == 0)
            {
                if (type.IsValueType)
                {
                    return Activator.CreateInstance(type);
                }
                throw new InjectionException(type.FullName + " has no public constructor the injection binder can call.");
            }
            // Unless a constructor is marked [Inject], the one with the most parameters wins.
            // StrangeIoC takes the constructor marked [Construct], or else the one with the fewest
            // parameters.
            ConstructorInfo chosen = null;
            foreach (ConstructorInfo constructor in constructors)
            {
                if (constructor.IsDefined(typeof(InjectAttribute), false))
                {
                    chosen = constructor;
                    break;
                }
                if (chosen == null || constructor.GetParameters().Length > chosen.GetParameters().Length)
                {
                    chosen = constructor;
                }
            }
            ParameterInfo[] parameters = chosen.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = GetInstance(parameters[i].ParameterType);
            }
            return chosen.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal object InjectInto(object target)
        {
            List<Type> hierarchy = new List<Type>();
            for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                hierarchy.Insert(0, type);
            }
            foreach (Type type in hierarchy)
            {
                foreach (PropertyInfo property in type.GetProperties(DeclaredMembers))
                {
                    if (property.IsDefined(typeof(InjectAttribute), false))
                    {
                        object value = GetInstance(property.PropertyType);
                        property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                }
                foreach (FieldInfo field in type.GetFields(DeclaredMembers))
                {
                    if (field.IsDefined(typeof(InjectAttribute), false))
                    {
                        field.SetValue(target, GetInstance(field.FieldType));
                    }
                }
            }
            foreach (Type type in hierarchy)
            {
                foreach (MethodInfo method in type.GetMethods(DeclaredMembers))
                {
                    if (method.IsDefined(typeof(PostConstructAttribute), false))
                    {
                        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                }
            }
            return target;
        }
    }

    internal class Injector : IInjector
    {
        private readonly InjectionBinder _binder;

        internal Injector(InjectionBinder binder)
        {
            _binder = binder;
        }

        public object Inject(object target)
        {
            return _binder.InjectInto(target);
        }
    }
}
