/*
 * Adds show and hide transitions to an orientated view, driven by an optional Animator. Show
 * builds the child view for the current orientation if needed, activates it and plays the Show
 * trigger after the shared transition duration. Hide plays the Hide trigger, then deactivates and
 * destroys the child before running the caller's callback. Each animation runs as a coroutine that
 * waits for this view's previous transition to end. While it runs it is registered with the shared
 * uiTransitionState, and it unregisters when it finishes or when the object is destroyed.
 */
using Alsanor.Strange.Mediators;
using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ManagedView : OrientatedView, IManagedView
    {
        /// <summary>
        /// Every transition coroutine dereferences this state, so it must be set before any
        /// animation is triggered.
        /// </summary>
        public IUITransitionState uiTransitionState { private get; set; }

        #region Constants
        const float MAX_UI_TRANSITION_DURATION = 2.0f; // In seconds
        #endregion

        #region Fields
        bool _inTransition       = false;
        Animator animator;
        #endregion

        #region Unity's Methods
        protected override void Awake()
        {
            if (animator == null)
                animator = GetComponent<Animator>();

            base.Awake();
        }
        #endregion

        #region IManagedView's Methods
        public virtual void Show()
        {
            if (_currentView == null)
                SetOrientation(_currentOrientation);

            if (!_currentView.gameObject.activeSelf)
                _currentView.gameObject.SetActive(true);
            
            if (animator != null)
            {
                TriggerAnimation( "Show", true );
            }
        }

        public virtual void Hide(Action callback)
        {
            if( animator != null )
            {
                TriggerAnimation("Hide", false, delegate {
                    OnHide( callback );
                });
            }
            else
            {
                // Without an Animator the child is torn down immediately, so the callback runs
                // synchronously inside Hide.
                OnHide( callback );
            }
        }

        void OnHide(Action callback)
        {
            if (_currentView != null && _currentView.gameObject.activeSelf)
                _currentView.gameObject.SetActive(false);

            CleanupCurrentView();
            callback();
        }

        public override void Remove()
        {
            IUIRootView uIRootView = GetComponentInParent(typeof(IUIRootView)) as IUIRootView;
            if( uIRootView != null )
            {
                // Drops this view's entry from the enclosing root's map, so the root no longer
                // lists it under its id.
                uIRootView.attachedPrefabs.Remove(viewId);
            }
            
            base.Remove();
        }

        // Trigger animation "Show" or "Hide". Callback is being invoked after the animation from the triggered state finishes.
        public void TriggerAnimation(string animationTrigger, bool delayStart = false, Action callback = null)
        {
            StartCoroutine( TriggerAnimationCoroutine(animationTrigger, callback, delayStart) );
        }

        IEnumerator TriggerAnimationCoroutine(string animationTrigger, Action callback = null, bool delayStart = false )
        {
            float waitingTime = 0.0f;
            // Waits frame by frame for this view's earlier transition, checking the elapsed wait
            // against MAX_UI_TRANSITION_DURATION on each frame.
            while (_inTransition)
            {
                yield return null;
                waitingTime += Time.deltaTime;
                Log.Assert(waitingTime < MAX_UI_TRANSITION_DURATION , "WAITING FOR UI TRANSITION DURATION EXCEEDS MAXIMUM ALLOWED "+waitingTime+" > "+MAX_UI_TRANSITION_DURATION, string.Empty);
            }
            HandleRegisterTransition();
            if( delayStart )
            {
                yield return null;
                // A delayed start, as used by Show, waits one frame and then the transition
                // duration currently registered in the shared state.
                yield return new WaitForSeconds( uiTransitionState.transitionDuration );
            }

            if( animator != null)
            {
                animator.SetTrigger( animationTrigger );

                // Registers a short duration before the Animator has entered the new state; the
                // two yields give the trigger time to take effect, so the state info reports the
                // new state's length.
                uiTransitionState.RegisterTransitionDuration(0.2f); // Transition must be at least 2 frames long
                yield return null;
                yield return null;
                float animationDuration = animator.GetCurrentAnimatorStateInfo(0).length;

                Log.Assert( animationDuration < MAX_UI_TRANSITION_DURATION, "UI TRANSITION DURATION EXCEEDS MAXIMUM ALLOWED "+animationDuration+" > "+MAX_UI_TRANSITION_DURATION, string.Empty);
                // Lengths are capped at the maximum; for example, a 3.5 s clip registers and waits
                // 2 s.
                animationDuration = Math.Min(animationDuration, MAX_UI_TRANSITION_DURATION);

                uiTransitionState.RegisterTransitionDuration( animationDuration );

                yield return new WaitForSeconds( animationDuration );
            }

            HandleUnregisterTransition();
            if( callback != null )
                callback();
        }

        void HandleRegisterTransition()
        {
            uiTransitionState.RegisterTransition();
            _inTransition = true;
        }

        void HandleUnregisterTransition()
        {
            _inTransition = false;
            uiTransitionState.UnregisterTransition();
        }

        protected override void OnDestroy()
        {
            // A transition cut off by destruction is unregistered here, so every registration made
            // by this view is matched by an unregistration.
            if( _inTransition )
                HandleUnregisterTransition();

            base.OnDestroy();
        }

        #endregion


    }
}
