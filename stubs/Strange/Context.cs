// Stand-in for StrangeIoC's contexts (strange.extensions.context.api/.impl): Context, CrossContext and the startup order.
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.api
{
    public interface IContext
    {
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>
    /// The constructor starts the context: addCoreComponents, instantiateCoreComponents,
    /// mapBindings, postBindings, then Launch.
    /// </summary>
    public class Context : IContext
    {
        /// <summary>
        /// The first context created, the root whose cross-context bindings later contexts see.
        /// Set it to null to start over with a new root (tests start several apps in one process).
        /// </summary>
        public static IContext firstContext;

        public object contextView { get; set; }

        public Context(object view)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            contextView = view;
            addCoreComponents();
            instantiateCoreComponents();
            mapBindings();
            postBindings();
            Launch();
        }

        protected virtual void addCoreComponents()
        {
        }

        protected virtual void instantiateCoreComponents()
        {
        }

        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }

        public virtual void Launch()
        {
        }
    }

    /// <summary>
    /// A context whose CrossContext() bindings are shared with every context under the same root.
    /// Its own bindings win over the shared ones.
    /// </summary>
    public class CrossContext : Context
    {
        private InjectionBinder _injectionBinder;

        public CrossContext(object view) : base(view)
        {
        }

        public IInjectionBinder injectionBinder
        {
            get { return _injectionBinder; }
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            _injectionBinder = new InjectionBinder();
            CrossContext root = firstContext as CrossContext;
            if (root == null || root == this)
            {
                _injectionBinder.crossContextBinder = new InjectionBinder();
            }
            else
            {
                _injectionBinder.crossContextBinder = root._injectionBinder.crossContextBinder;
            }
        }
    }
}
