using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Moves the UI flow on a managed view event, "&lt;screen&gt;!&lt;event&gt;" or "!&lt;event&gt;". An
    /// event sent from a screen counts only while that screen (or that whole stack) is shown, and
    /// an event that the current screens don't handle leaves the flow where it is. A shown screen
    /// without a view gets one from its root view, and the view is mediated.
    /// </summary>
    public class HandleManagedViewEvent : Command
    {
        [Inject]
        public string viewEvent { get; set; }

        [Inject]
        public IUIFlow uiFlow { get; set; }

        [Inject]
        public MediateViewSignal mediateView { get; set; }

        public override void Execute()
        {
            int separator = viewEvent.LastIndexOf('!');
            string screenId = viewEvent.Substring(0, separator);
            string eventId = viewEvent.Substring(separator + 1);

            if (screenId.Length > 0 && screenId != uiFlow.screenStack && !IsShown(screenId))
            {
                Log.Info("UI FLOW : IGNORING " + viewEvent + ", " + screenId + " IS NOT SHOWN IN <" + uiFlow.screenStack + ">");
                return;
            }

            string finalState = uiFlow.GetEventFinalState(eventId);
            if (finalState == null)
            {
                Log.Info("UI FLOW : " + viewEvent + " IS NOT HANDLED IN <" + uiFlow.screenStack + ">");
                return;
            }

            Log.Info("UI FLOW : " + viewEvent + " : <" + uiFlow.screenStack + "> -> <" + finalState + ">");
            uiFlow.screenStack = finalState;
            CreateViews();
        }

        bool IsShown(string screenId)
        {
            UIFlow.ViewState state = uiFlow.GetViewState(screenId);
            return state == UIFlow.ViewState.Active || state == UIFlow.ViewState.Background;
        }

        /// <summary>
        /// A prefab already placed under the root is used as it is; otherwise the root creates the
        /// view. A root that creates nothing (headless) leaves the screen without a view.
        /// </summary>
        void CreateViews()
        {
            // A copy, since mediating a view may send the next event.
            foreach (KeyValuePair<string, UIScreen> pair in new List<KeyValuePair<string, UIScreen>>(uiFlow.screens))
            {
                UIScreen screen = pair.Value;
                if (screen.view != null || !IsShown(pair.Key))
                {
                    continue;
                }

                IUIRootView rootView = uiFlow.GetRootView(screen.rootType);
                if (rootView == null)
                {
                    continue;
                }

                IMediatableView view;
                if (!rootView.attachedPrefabs.TryGetValue(screen.prefabId, out view))
                {
                    view = rootView.CreateSubView(screen.prefabId);
                }
                if (view != null)
                {
                    view.viewId = screen.prefabId;
                    screen.view = view;
                    mediateView.Dispatch(view);
                    // The new mediator is registered now and shows the view.
                    screen.NotifyViewStateChanged();
                }
            }
        }
    }
}
