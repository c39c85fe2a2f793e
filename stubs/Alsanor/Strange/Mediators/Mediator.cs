// Stand-in for Alsanor.Strange.Mediators.Mediator<TView> (the maker's mediation layer): the base of plain mediators.
using System;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Holds the view as TView. While registered it passes the view's sub-views on to
    /// MediateViewSignal and removes itself from the cache when the view cleans up.
    /// </summary>
    public class Mediator<TView> : IMediator
    {
        [Inject] public MediateViewSignal mediateView { get; set; }
        [Inject] public IMediatorCache mediatorCache { get; set; }

        public TView view { get; set; }

        public virtual void SetView(IMediatableView view)
        {
            this.view = (TView)view;
        }

        public virtual void OnRegister()
        {
            IMediatableView mediatable = (IMediatableView)view;
            mediatable.mediate += OnMediate;
            mediatable.cleanUp += OnCleanUp;
        }

        public virtual void OnRemove()
        {
            IMediatableView mediatable = (IMediatableView)view;
            mediatable.mediate -= OnMediate;
            mediatable.cleanUp -= OnCleanUp;
        }

        void OnMediate(IMediatableView subView)
        {
            mediateView.Dispatch(subView);
        }

        void OnCleanUp()
        {
            mediatorCache.Remove(this);
        }
    }
}
