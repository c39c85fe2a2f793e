using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Mediator of a screen of the UI flow. It follows the screen's view state: OnShow shows the
    /// view when the screen enters the flow, OnHide hides it when the screen leaves, after which
    /// the view and the mediator are removed, and OnStateChanged follows the changes in between.
    /// Input counts only while the screen is Active and no transition runs.
    /// </summary>
    public class ManagedMediator<T> : OrientatedMediator<T> where T : IWireableView
    {
        [Inject] public IUITransitionState uiTransitionState { get; set; }
        [Inject] public OnBackButtonPressedSignal onBackButtonPressed { get; set; }

        protected IManagedView _managedView;

        /// <summary>
        /// The screen's state as the flow last reported it. A mediator may lower it itself, e.g. to
        /// AnimatingOut when a button leads away, so no further input is taken; the flow's next
        /// change overwrites it.
        /// </summary>
        protected UIFlow.ViewState _viewState;

        UIScreen _screen;
        UIFlow.ViewState _flowState;
        bool _shown;

        public override void SetView(IMediatableView v)
        {
            base.SetView(v);
            _managedView = v as IManagedView;
        }

        /// <summary>
        /// Only listens to the screen here. The flow reports the screen's state once the mediator is
        /// registered, so OnShow runs after the subclass's OnRegister.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            _managedView.uiTransitionState = uiTransitionState;
            onBackButtonPressed.AddListener(HandleBackButtonPressed);

            if (_screenId != null && uiFlow.screens.TryGetValue(_screenId, out _screen))
            {
                _screen.viewStateChanged += UpdateViewState;
            }
        }

        public override void OnRemove()
        {
            onBackButtonPressed.RemoveListener(HandleBackButtonPressed);
            if (_screen != null)
            {
                _screen.viewStateChanged -= UpdateViewState;
                // The flow creates a new view the next time the screen is shown.
                if (_screen.view == _orientatedView)
                {
                    _screen.view = null;
                    if (_screen.viewState == UIFlow.ViewState.AnimatingOut)
                    {
                        _screen.viewState = UIFlow.ViewState.Inactive;
                        _screen.NotifyViewStateChanged();
                    }
                }
                _screen = null;
            }

            base.OnRemove();
        }

        protected virtual void OnShow()
        {
            _managedView.Show();
            RefreshView();
        }

        protected virtual void OnHide()
        {
            _managedView.Hide(OnViewHidden);
        }

        protected virtual void OnStateChanged() {}

        protected virtual void OnBackButtonPressed() {}

        protected virtual bool IsAcceptingInput()
        {
            return _viewState == UIFlow.ViewState.Active && !uiTransitionState.transitionsActive;
        }

        protected void IfAcceptingInput(Action action)
        {
            if (IsAcceptingInput())
            {
                action();
            }
        }

        /// <summary>
        /// The action wrapped in the input check, for view callbacks.
        /// </summary>
        protected Action ExecuteIfAcceptingInput(Action action)
        {
            return () => IfAcceptingInput(action);
        }

        void UpdateViewState()
        {
            UIFlow.ViewState state = _screen.viewState;
            if (state == _flowState)
            {
                return;
            }
            _flowState = state;
            _viewState = state;

            // OnStateChanged follows the view from its show to the start of its hide; the hidden
            // view hears nothing more.
            bool visible = state == UIFlow.ViewState.Active || state == UIFlow.ViewState.Background;
            if (visible && !_shown)
            {
                _shown = true;
                OnShow();
                OnStateChanged();
            }
            else if (!visible && _shown)
            {
                _shown = false;
                OnStateChanged();
                OnHide();
            }
            else if (visible)
            {
                OnStateChanged();
            }
        }

        /// <summary>
        /// Once hidden, the view and this mediator are removed (OnRemove sets the screen Inactive),
        /// unless the screen was shown again meanwhile.
        /// </summary>
        void OnViewHidden()
        {
            if (_screen != null && _screen.viewState == UIFlow.ViewState.AnimatingOut)
            {
                mediatorCache.Remove(this);
            }
        }

        void HandleBackButtonPressed()
        {
            if (_viewState == UIFlow.ViewState.Active)
            {
                OnBackButtonPressed();
            }
        }
    }
}
