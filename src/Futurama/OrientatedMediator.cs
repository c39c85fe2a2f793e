/*
 * Generic mediator for an orientated view whose current child view is of type T. OnRegister hooks
 * the view's wire-up, tear-down, mediate and clean-up events and resolves the screen id through
 * the UI flow. It then builds the child for the current orientation and follows later orientation
 * changes. OnRemove undoes each subscription and removes the view. Subclasses override WireUp and
 * TearDown, which run whenever the orientation's child view is created or destroyed.
 */
using UnityEngine;
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class OrientatedMediator<T> : IOrientatedMediator where T : IWireableView
    {
        protected IOrientatedView _orientatedView;
        protected string _screenId;

        [Inject] public IMediatorCache mediatorCache { get; set; }
        [Inject] public MediateViewSignal mediateView { get; set; }
        [Inject] public IUIFlow uiFlow { get; set; }
        [Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
        [Inject] public IAudioService audioService { get; set; }
        [Inject] public IScreenOrientationService orientationService { get; set; }

        public Type viewType { get { return typeof(T); } }
        public T view { get; set; }

        public virtual void SetView(IMediatableView v)
        {
            // Casts to the concrete OrientatedView; any other implementation leaves
            // _orientatedView null.
            _orientatedView = v as OrientatedView;
        }

        public virtual void OnRegister()
        {
            // wireUp is subscribed before SetOrientation is called, because SetOrientation raises
            // it as soon as it builds the child view.
            _orientatedView.wireUp  += WireUpIntern;
            _orientatedView.tearDown+= TearDown;

            _screenId = uiFlow.GetScreenId( _orientatedView.viewId );
            _orientatedView.mediate += Mediate;
            _orientatedView.cleanUp += CleanUp;

            _orientatedView.SetOrientation( orientationService.currentOrientation );
            orientationService.orientationHasChanged += OnOrientationChanged;
        }

        public virtual void OnRemove()
        {
            // TearDown is called directly before unsubscribing, so the subclass releases the
            // current child even though no tear-down event fires here.
            TearDown();
            _orientatedView.wireUp  -= WireUpIntern;
            _orientatedView.tearDown-= TearDown;
            _orientatedView.mediate -= Mediate;
            _orientatedView.cleanUp -= CleanUp;
            _orientatedView.Remove();
            orientationService.orientationHasChanged -= OnOrientationChanged;
        }

        void WireUpIntern()
        {
            // The cast to T means the child prefab's view must be a T.
            this.view = (T)_orientatedView.currentView;
            WireUp();
        }

        protected virtual void WireUp(){}
        protected virtual void TearDown(){}

        public virtual void RefreshView(){}

        protected virtual void Mediate(IMediatableView view)
        {
            mediateView.Dispatch( view );
        }

        protected virtual void CleanUp()
        {
            mediatorCache.Remove( this );
        }

        protected virtual void OnOrientationChanged(ScreenOrientation newOrientation)
        {
            _orientatedView.SetOrientation( newOrientation );
        }
    }
}
