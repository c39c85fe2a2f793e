// Stand-in for Alsanor.Strange.Mediators (the maker's mediation layer on StrangeIoC): the view, mediator, mapping and cache interfaces.
using System;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// A view that a mediator can be created for. It asks for sub-views to be mediated through
    /// mediate and tells its mediator to go through cleanUp.
    /// </summary>
    public interface IMediatableView
    {
        event Action<IMediatableView> mediate;
        event Action cleanUp;

        string viewId { get; set; }

        void Mediate(IMediatableView view);

        void Remove();

        Type GetViewType();
    }

    public interface IMediator
    {
        void SetView(IMediatableView view);

        void OnRegister();

        void OnRemove();
    }

    /// <summary>
    /// Pairs a view type (usually a view interface) with the mediator type made for it.
    /// </summary>
    public interface IMediatorMapping
    {
        void Register<TView, TMediator>();
    }

    /// <summary>
    /// Holds the live mediators; Remove unregisters one and calls its OnRemove.
    /// </summary>
    public interface IMediatorCache
    {
        void Remove(IMediator mediator);
    }
}
