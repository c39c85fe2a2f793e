using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The screen flow, read from the "ui" config. Its state, screenStack, is a stack of layers
    /// separated by '/', each layer a set of screen ids joined by '+', bottom layer first: in
    /// "Background+WorldMap+AppHUD/AddLives" AddLives is Active and the three screens under it are
    /// Background. Every screen not in the stack is Inactive, or AnimatingOut while its view hides.
    /// A transition's finalState is a whole new stack, or "/Layer" to push a layer on the current
    /// stack, or ".." to go back below the topmost layer of the transition's screen (the top layer
    /// when it has none). Going back from the bottom layer leads to defaultFinalState.
    /// </summary>
    public class UIFlow : IUIFlow
    {
        public enum ViewState
        {
            Inactive,
            Active,
            Background,
            AnimatingOut
        }

        const char LAYER_SEPARATOR = '/';
        const char SCREEN_SEPARATOR = '+';
        const string BACK = "..";
        // Only the latest states are kept; tracking reads the newest ones.
        const int MAX_HISTORY_LENGTH = 10;

        readonly Dictionary<string, UIScreen> _screens = new Dictionary<string, UIScreen>();
        readonly List<UITransition> _transitions = new List<UITransition>();
        readonly List<string> _screenStackHistory = new List<string>();
        string _screenStack = string.Empty;

        public UIFlow()
        {
            autoTransitionsEnabled = true;
        }

        public IDictionary<string, UIScreen> screens
        {
            get { return _screens; }
        }

        public IList<UITransition> transitions
        {
            get { return _transitions; }
        }

        public string defaultFinalState { get; private set; }

        /// <summary>
        /// Setting it records the state in the history and sets every screen's view state. The
        /// screens whose state changed are told only after all are set, so a listener that sends
        /// the next event finds the flow consistent.
        /// </summary>
        public string screenStack
        {
            get { return _screenStack; }
            set
            {
                _screenStack = value;
                _screenStackHistory.Add(value);
                if (_screenStackHistory.Count > MAX_HISTORY_LENGTH)
                {
                    _screenStackHistory.RemoveAt(0);
                }

                string[] layers = value.Split(LAYER_SEPARATOR);
                List<UIScreen> changed = new List<UIScreen>();
                foreach (KeyValuePair<string, UIScreen> pair in _screens)
                {
                    UIScreen screen = pair.Value;
                    ViewState state = GetViewStateInStack(pair.Key, layers);
                    // A screen that leaves with a managed view animates out; its mediator removes
                    // the view once it is hidden, and the screen becomes Inactive. Any other view
                    // is removed at once.
                    if (state == ViewState.Inactive && screen.view != null)
                    {
                        if (screen.view is IManagedView)
                        {
                            state = ViewState.AnimatingOut;
                        }
                        else
                        {
                            screen.view.Remove();
                            screen.view = null;
                        }
                    }
                    if (screen.viewState != state)
                    {
                        screen.viewState = state;
                        changed.Add(screen);
                    }
                }
                foreach (UIScreen screen in changed)
                {
                    screen.NotifyViewStateChanged();
                }
            }
        }

        public List<string> screenStackHistory
        {
            get { return _screenStackHistory; }
        }

        public IUIRootView[] uiRootViews { get; set; }

        public bool autoTransitionsEnabled { get; set; }

        /// <summary>
        /// Replaces the screens, transitions and defaultFinalState. A screen that stays keeps its
        /// object, its view and its state.
        /// </summary>
        public void Update(JSONNode data)
        {
            JSONObject screensNode = data.GetDictionary("screens");
            foreach (string screenId in new List<string>(_screens.Keys))
            {
                if (!screensNode.ContainsKey(screenId))
                {
                    _screens.Remove(screenId);
                }
            }
            _transitions.Clear();
            defaultFinalState = null;
            Add(data);
        }

        /// <summary>
        /// Adds screens and transitions to the ones there are. A screen with a known id is updated,
        /// and a transition with the same eventId and screenId as a known one replaces it.
        /// </summary>
        public void Add(JSONNode data)
        {
            JSONObject screensNode = data.GetDictionary("screens");
            if (screensNode != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in screensNode)
                {
                    UIScreen screen;
                    if (!_screens.TryGetValue(pair.Key, out screen))
                    {
                        screen = new UIScreen();
                        _screens[pair.Key] = screen;
                    }
                    screen.Update(pair.Value);
                }
            }

            JSONArray transitionsNode = data.GetCollection("transitions");
            if (transitionsNode != null)
            {
                foreach (JSONNode node in transitionsNode)
                {
                    UITransition transition = new UITransition
                    {
                        eventId = node.GetString("eventId"),
                        screenId = node.GetString("screenId"),
                        finalState = node.GetString("finalState")
                    };
                    int index = _transitions.FindIndex(t => t.eventId == transition.eventId && t.screenId == transition.screenId);
                    if (index >= 0)
                    {
                        _transitions[index] = transition;
                    }
                    else
                    {
                        _transitions.Add(transition);
                    }
                }
            }

            defaultFinalState = data.GetString("defaultFinalState", defaultFinalState);
        }

        /// <summary>
        /// The id of the screen shown with the prefab, or null when no screen uses it.
        /// </summary>
        public string GetScreenId(string prefabId)
        {
            foreach (KeyValuePair<string, UIScreen> pair in _screens)
            {
                if (pair.Value.prefabId == prefabId)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// The state the event leads to from the current state, or null when no screen of the
        /// current state handles it. The transitions of the top layer's screens come first, then
        /// the ones of the layers below, then the ones without a screen.
        /// </summary>
        public string GetEventFinalState(string eventId)
        {
            UITransition transition = FindTransition(eventId);
            if (transition == null)
            {
                return null;
            }

            string finalState = transition.finalState ?? defaultFinalState;
            if (finalState == BACK)
            {
                return GetStateBelow(transition.screenId);
            }
            if (finalState.Length > 0 && finalState[0] == LAYER_SEPARATOR)
            {
                return _screenStack.Length == 0 ? finalState.Substring(1) : _screenStack + finalState;
            }
            return finalState;
        }

        public ViewState GetViewState(string screenId)
        {
            UIScreen screen;
            return _screens.TryGetValue(screenId, out screen) ? screen.viewState : ViewState.Inactive;
        }

        /// <summary>
        /// The first root view of the type, or null when there is none (or no root views yet).
        /// </summary>
        public IUIRootView GetRootView(UIScreenTypeId type)
        {
            if (uiRootViews != null)
            {
                foreach (IUIRootView rootView in uiRootViews)
                {
                    if (rootView.rootType == type)
                    {
                        return rootView;
                    }
                }
            }
            return null;
        }

        UITransition FindTransition(string eventId)
        {
            string[] layers = _screenStack.Split(LAYER_SEPARATOR);
            for (int i = layers.Length - 1; i >= 0; i--)
            {
                foreach (string screenId in layers[i].Split(SCREEN_SEPARATOR))
                {
                    UITransition transition = _transitions.Find(t => t.eventId == eventId && t.screenId == screenId);
                    if (transition != null)
                    {
                        return transition;
                    }
                }
            }
            return _transitions.Find(t => t.eventId == eventId && string.IsNullOrEmpty(t.screenId));
        }

        /// <summary>
        /// The stack without the topmost layer holding the screen (the top layer for null) and the
        /// layers above it, as the screen's transition was found on that layer.
        /// </summary>
        string GetStateBelow(string screenId)
        {
            string[] layers = _screenStack.Split(LAYER_SEPARATOR);
            int index = layers.Length - 1;
            if (!string.IsNullOrEmpty(screenId))
            {
                index = Array.FindLastIndex(layers, layer => Array.IndexOf(layer.Split(SCREEN_SEPARATOR), screenId) >= 0);
            }
            if (index <= 0)
            {
                return defaultFinalState;
            }
            return string.Join(LAYER_SEPARATOR.ToString(), layers, 0, index);
        }

        static ViewState GetViewStateInStack(string screenId, string[] layers)
        {
            for (int i = layers.Length - 1; i >= 0; i--)
            {
                if (Array.IndexOf(layers[i].Split(SCREEN_SEPARATOR), screenId) >= 0)
                {
                    return i == layers.Length - 1 ? ViewState.Active : ViewState.Background;
                }
            }
            return ViewState.Inactive;
        }
    }
}
