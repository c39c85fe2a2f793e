/*
 * Connects the sidebar view to the shared UI state. A tab click from the view decides whether the
 * sidebar opens, switches tab or closes, sets uiState.sidebar.open and plays the matching sound.
 * It also registers a UI transition that stays open until the view reports its tab animation
 * finished. _previousTab mirrors the open tab and is reset each time the screen is shown. The back
 * button closes an open sidebar, and otherwise sends the Android app to the background.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class SidebarMediator : ManagedMediator<ISidebarView>
    {
        /// <summary>
        /// -1 means no tab is open.
        /// </summary>
        private int _previousTab = -1;

        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            base.WireUp();
            view.onSwitchTab += OnSwitchTab;
            view.onSwitchTabFinished += OnSwitchTabFinished;
        }

        protected override void TearDown()
        {
            base.TearDown();
            view.onSwitchTab -= OnSwitchTab;
            view.onSwitchTabFinished -= OnSwitchTabFinished;
        }

        protected override void OnShow()
        {
            base.OnShow();
            _previousTab = -1;
        }

        private void OnSwitchTab(int tabIndex)
        {
            if (IsAcceptingInput())
            {
                // A negative index, or a click on the tab already open, closes the sidebar. For
                // example, -1→2 opens, 2→0 switches and 0→0 closes.
                if (tabIndex >= 0 && tabIndex != _previousTab)
                {
                    if (_previousTab < 0)
                    {
                        uiState.sidebar.open = true;
                        audioService.Play(AudioId.SideBarOpen);
                    }
                    else
                    {
                        audioService.Play(AudioId.SideBarTabSwitch);
                    }
                }
                else
                {
                    uiState.sidebar.open = false;
                    audioService.Play(AudioId.SideBarClosed);
                }
                // Paired with UnregisterTransition in OnSwitchTabFinished, which runs when the
                // view's tween completes.
                uiTransitionState.RegisterTransition();
                view.SwitchTabTo(tabIndex);
                // A repeated index returns to -1, matching the view, which also closes when given
                // the tab it already shows.
                _previousTab = (tabIndex == _previousTab) ? -1 : tabIndex;
            }
        }

        private void OnSwitchTabFinished()
        {
            uiTransitionState.UnregisterTransition();
        }
        
        protected override void OnStateChanged()
        {
            base.OnStateChanged();
            // Plays "In" only while the flow reports this screen Active; any other state plays
            // "Out".
            bool isActive = uiFlow.GetViewState(_screenId) == UIFlow.ViewState.Active;
            view.TriggerAnimation(isActive ? "In" : "Out");
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(() =>
                {
                    if (uiState.sidebar.open) OnSwitchTab(-1);
                    else
                    {
                        // Calling moveTaskToBack(true) on the current Unity activity puts the app
                        // in the background without finishing it.
                        AndroidJavaClass myClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject currentActivity = myClass.GetStatic<AndroidJavaObject>("currentActivity");
                        currentActivity.Call<bool>("moveTaskToBack", true);
                    }
                }
            );
        }
    }
}
