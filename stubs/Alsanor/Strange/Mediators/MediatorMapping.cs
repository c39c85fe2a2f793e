// Stand-in for Alsanor.Strange.Mediators.MediatorMapping (the maker's mediation layer): the registry that creates, keeps and removes mediators.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// One per context: bind it as both IMediatorMapping and IMediatorCache, e.g.
    /// injectionBinder.Bind&lt;IMediatorMapping&gt;().Bind&lt;IMediatorCache&gt;().To&lt;MediatorMapping&gt;().ToSingleton().
    /// A view gets the mediator registered for the first view type its GetViewType() is
    /// assignable to, in registration order, once.
    /// </summary>
    public class MediatorMapping : IMediatorMapping, IMediatorCache
    {
        readonly IInjectionBinder _injectionBinder;
        readonly List<KeyValuePair<Type, Type>> _mappings = new List<KeyValuePair<Type, Type>>();
        readonly List<IMediator> _mediators = new List<IMediator>();
        readonly List<IMediatableView> _views = new List<IMediatableView>();

        public MediatorMapping(IInjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public void Register<TView, TMediator>()
        {
            _mappings.Add(new KeyValuePair<Type, Type>(typeof(TView), typeof(TMediator)));
        }

        /// <summary>
        /// Creates the view's mediator, injects it, gives it the view and calls OnRegister.
        /// Returns null, with a warning, when no mediator is registered for the view's type.
        /// </summary>
        public IMediator Mediate(IMediatableView view)
        {
            // A view has one mediator, however often it is passed on.
            int mediated = _views.IndexOf(view);
            if (mediated >= 0)
            {
                return _mediators[mediated];
            }
            Type viewType = view.GetViewType();
            Type mediatorType = null;
            foreach (KeyValuePair<Type, Type> mapping in _mappings)
            {
                if (mapping.Key.IsAssignableFrom(viewType))
                {
                    mediatorType = mapping.Value;
                    break;
                }
            }
            if (mediatorType == null)
            {
                Log.Warning("MEDIATION : NO MEDIATOR REGISTERED FOR " + viewType.Name, string.Empty);
                return null;
            }

            IMediator mediator = (IMediator)Activator.CreateInstance(mediatorType);
            mediator.SetView(view);
            _injectionBinder.injector.Inject(mediator);
            _mediators.Add(mediator);
            _views.Add(view);
            mediator.OnRegister();
            return mediator;
        }

        public void Remove(IMediator mediator)
        {
            int index = _mediators.IndexOf(mediator);
            if (index >= 0)
            {
                _mediators.RemoveAt(index);
                _views.RemoveAt(index);
                mediator.OnRemove();
            }
        }
    }
}
