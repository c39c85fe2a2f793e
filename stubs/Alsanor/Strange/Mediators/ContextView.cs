// Stand-in for hollywoood.ContextView (the maker's library, imported by AppView as `hollywoood`): the scene root view that owns a StrangeIoC context.
using Alsanor.Strange.Mediators;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace hollywoood
{
    /// <summary>
    /// Awake builds the context once through GetContext; Start then calls Init and
    /// ContextStarted. Views passed to Mediate are mediated through the context's
    /// MediateViewSignal.
    /// </summary>
    public abstract class ContextView : MediatableView
    {
        public IContext context { get; protected set; }

        protected override void Awake()
        {
            base.Awake();
            context = GetContext();
            // The views this view is asked to mediate go to its context's MediateViewSignal.
            mediate += view => ((CrossContext)context).injectionBinder.GetInstance<MediateViewSignal>().Dispatch(view);
        }

        // A context view roots its own context, so it does not bubble up to a view above it.
        protected override void Start()
        {
            Init();
            ContextStarted();
        }

        public abstract IContext GetContext();

        public virtual void Init()
        {
        }

        public virtual void ContextStarted()
        {
        }

        public void SetTargetFrameRate(int targetFrameRate)
        {
            Application.targetFrameRate = targetFrameRate;
        }
    }
}
