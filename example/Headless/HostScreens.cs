using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Headless
{
    /// <summary>
    /// The screens' part of the host: pressing a screen's buttons, and what the topmost screen
    /// shows. A placeholder prefab's buttons call the handlers its view offers for them, as the
    /// prefab's buttons are wired to them.
    /// </summary>
    public partial class Host
    {
        private static readonly string[] StartScreens = { "Start", "Modal" };
        private static readonly string[] Banners = { "ObjectivesBanner", "WonBanner" };

        /// <summary>
        /// The buttons a prefab has for a handler that takes a button's number, counted on the
        /// placeholder shown: the sidebar's tabs, one per tab prefab, the boost purchase screen's
        /// rows, one per package shown, the language picker's items and the friends list's rows.
        /// Their numbers count from 0.
        /// </summary>
        private static readonly Dictionary<string, Func<Component, int>> NumberedButtons = new Dictionary<string, Func<Component, int>>
        {
            { "SidebarView.OnSwitchTab", view => ((SidebarView)view).contentPrefabs.Length },
            { "BoostPurchaseView.OnPurchase", view => view.GetComponentsInChildren<BuyBoostPackageView>().Length },
            { "UISelectorView.OnItemSelected", view => view.GetComponentsInChildren<UISelectorViewItem>().Length },
            { "MFSScrollView.OnListItemSelected", view => ((MFSScrollView)view).viewData.Count }
        };

        /// <summary>
        /// A press of the button whose handler is NAME, on the Twitcher banner while it shows, or
        /// on the top layer's screen that has one (in its layout, or in a part of it), as a popup
        /// layer covers the layers below: N is the handler's number where it takes one (a button
        /// of a row), else it picks the N-th part with that button.
        /// </summary>
        private void Press(string name, int number)
        {
            var names = new SortedSet<string>();
            foreach (var layout in ShownBanner().Concat(ShownLayouts().Reverse()))
            {
                var parts = layout.GetComponentsInChildren<MonoBehaviour>().Where(part => part.GetType().Assembly == typeof(AppView).Assembly).ToList();
                foreach (var part in parts)
                {
                    foreach (var handler in Handlers(part.GetType()))
                    {
                        names.Add(handler.Name);
                    }
                }
                var pressed = parts.Where(part => Handlers(part.GetType()).Any(h => h.Name == name)).ToList();
                if (pressed.Count == 0)
                {
                    continue;
                }
                var method = Handlers(pressed[0].GetType()).First(h => h.Name == name);
                Func<Component, int> buttons;
                if (NumberedButtons.TryGetValue(pressed[0].GetType().Name + "." + name, out buttons) && (number < 0 || number >= buttons(pressed[0])))
                {
                    throw new ArgumentException("the screen has " + buttons(pressed[0]) + " " + name + " buttons, numbered from 0");
                }
                if (PressNumberedPart(pressed, name, number))
                {
                    return;
                }
                if (!Pressable(pressed[0], name))
                {
                    throw new ArgumentException("the button " + name + " is hidden or switched off");
                }
                if (method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(PointerEventData))
                {
                    // A press of the pointer on the view: N presses in a row, a frame apart.
                    for (int i = 0; i < number; i++)
                    {
                        Call(method, pressed[0], new PointerEventData(EventSystem.current));
                        Frames(1);
                    }
                }
                else if (method.GetParameters().Length == 1)
                {
                    Call(method, pressed[0], number);
                }
                else if (number <= pressed.Count)
                {
                    // Parts of different views may share a handler's name.
                    Call(Handlers(pressed[number - 1].GetType()).First(h => h.Name == name), pressed[number - 1]);
                }
                else
                {
                    throw new ArgumentException("the screen has " + pressed.Count + " " + name + " buttons");
                }
                return;
            }
            throw new ArgumentException("no button " + name + " on the screens shown (" + string.Join(", ", names) + ")");
        }

        /// <summary>
        /// Whether the button that calls a handler takes a press: the button a view names after
        /// its handler (OnOffer's offerButton, OnSpinButtonPressed's spinButton), else the
        /// placeholder's part of that name (OnBuyLives's BuyLivesButton), takes none while it is
        /// hidden, switched off or not interactable, as in Unity.
        /// </summary>
        private static bool Pressable(Component part, string handler)
        {
            string button = Regex.Replace(handler, "^On|Clicked$|Pressed$", "");
            button = button.EndsWith("Button") ? button : button + "Button";
            var field = part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(f => string.Equals(f.Name, button, StringComparison.OrdinalIgnoreCase) || string.Equals(f.Name, "_" + button, StringComparison.OrdinalIgnoreCase));
            object value = field != null ? field.GetValue(part) : part.GetComponentsInChildren<Transform>(true).FirstOrDefault(child => child.name == button);
            var gameObject = value is Component ? ((Component)value).gameObject : value as GameObject;
            if (gameObject == null)
            {
                return true;
            }
            var behaviour = value as Behaviour;
            var selectable = value as Selectable ?? gameObject.GetComponent<Selectable>();
            return gameObject.activeInHierarchy && (behaviour == null || behaviour.enabled) && (selectable == null || selectable.interactable);
        }

        /// <summary>
        /// Calls a button's handler (or an event's or a signal's Dispatch). An exception it throws
        /// is logged as the frame loop logs the ones its calls throw, and the press is over, as in
        /// Unity.
        /// </summary>
        private static void Call(MethodInfo handler, object part, params object[] arguments)
        {
            try
            {
                handler.Invoke(part, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// A view's button handlers: its public methods that take nothing, a button's number, or
        /// the pointer's press on the view (OnPointerUp, OnPointerClick); an option's switch calls
        /// SwitchtToggle, a meta map's level node Click.
        /// </summary>
        private static IEnumerable<MethodInfo> Handlers(Type type)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.ReturnType == typeof(void) && m.DeclaringType.Assembly == typeof(AppView).Assembly && !m.IsSpecialName
                && (m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && (m.GetParameters()[0].ParameterType == typeof(int) || m.GetParameters()[0].ParameterType == typeof(PointerEventData)))
                && (m.Name.StartsWith("On") || m.Name == "Click" || m.Name.EndsWith("Clicked") || m.Name.EndsWith("Pressed") || m.Name.EndsWith("Toggle")));
        }

        /// <summary>
        /// The Twitcher banner the app shows above the screens, while it shows a twitch.
        /// </summary>
        private static IEnumerable<Component> ShownBanner()
        {
            var banner = UnityEngine.Object.FindObjectOfType<TwitcherNotificationView>();
            if (banner != null && banner.notificationPanel.activeInHierarchy)
            {
                yield return banner;
            }
        }

        /// <summary>
        /// The layouts of the top layer's screens, the ones not covered.
        /// </summary>
        private IEnumerable<Component> ShownLayouts()
        {
            if (_viewer != null)
            {
                // The story viewer's scene: its modal or comic while it shows one.
                return new Component[] { UnityEngine.Object.FindObjectOfType<ModalView>(), UnityEngine.Object.FindObjectOfType<ComicView>() }.Where(view => view != null);
            }
            return Layouts(TopLayer().Split('+'));
        }

        /// <summary>
        /// The top layer of the flow's stack, whose screens are not covered.
        /// </summary>
        private string TopLayer()
        {
            string stack = _app.GetInstance<IUIFlow>().screenStack;
            return stack.Substring(stack.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Whether a screen over the round covers it (the round's banners aside).
        /// </summary>
        private bool RoundCovered()
        {
            return !_app.GetInstance<IUIFlow>().screenStack.Split('/', '+').All(id => id == HandleScreenFlow.GAME_SCREEN_ID || Banners.Contains(id));
        }

        private IEnumerable<Component> Layouts(IEnumerable<string> screenIds)
        {
            var uiFlow = _app.GetInstance<IUIFlow>();
            foreach (string screenId in screenIds)
            {
                UIScreen screen;
                if (!uiFlow.screens.TryGetValue(screenId, out screen))
                {
                    continue;
                }
                var orientated = screen.view as OrientatedView;
                var layout = orientated != null ? orientated.currentView as Component : screen.view as Component;
                if (layout != null)
                {
                    yield return layout;
                }
            }
        }

        /// <summary>
        /// The texts the top layer's screens show.
        /// </summary>
        private void DescribeScreen(StringBuilder text)
        {
            var layouts = ShownLayouts().ToList();
            // An option's switch shows as its label and whether it is on; the meta map shows on a
            // line of its own.
            var texts = layouts.SelectMany(layout => layout.GetComponentsInChildren<TextMeshProUGUI>())
                .Where(label => !string.IsNullOrEmpty(label.text) && label.GetComponentInParent<OptionButtonView>() == null && label.GetComponentInParent<MetaMapView>() == null)
                .Select(label => label.name + " \"" + label.text + "\"")
                .Concat(layouts.SelectMany(layout => layout.GetComponentsInChildren<OptionButtonView>())
                    .Select(option => "option \"" + option.optionLabel.text + "\" " + (option.onBackground.gameObject.activeSelf ? "on" : "off"))).ToList();
            if (texts.Count > 0)
            {
                text.AppendLine("texts: " + string.Join(" | ", texts));
            }
            foreach (var banner in ShownBanner())
            {
                text.AppendLine("twitcher banner: " + ((TwitcherNotificationView)banner).textLabel.text);
            }
        }

        /// <summary>
        /// The headless views create no screens, but a round starts only from its level's start
        /// screen's Play (and the end of the modal that Play may show first), and goes on only once
        /// its two timed banners do: while the flow shows one of these, its placeholder is created
        /// and mediated, as the app's root view would.
        /// </summary>
        private void ShowRoundScreens()
        {
            var uiFlow = _app.GetInstance<IUIFlow>();
            foreach (string id in StartScreens.Concat(Banners))
            {
                var screen = uiFlow.screens[id];
                var state = uiFlow.GetViewState(id);
                if (screen.view != null || (state != UIFlow.ViewState.Active && state != UIFlow.ViewState.Background))
                {
                    continue;
                }
                var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(screen.prefabId)).GetComponent<ManagedView>();
                view.viewId = screen.prefabId;
                screen.view = view;
                _app.GetInstance<MediateViewSignal>().Dispatch(view);
                screen.NotifyViewStateChanged();
            }
        }

        /// <summary>
        /// A press of the start screen's button for a pregame boost.
        /// </summary>
        private void PressPregameBoost(string type)
        {
            var row = SceneView<PregameBoostView>("no start screen is shown");
            var button = Array.Find(row.boostButtons, b => b.boostType.ToString() == type);
            if (button == null)
            {
                throw new ArgumentException("no pregame boost " + type + " (" + string.Join(", ", row.boostButtons.Select(b => b.boostType)) + ")");
            }
            button.OnButtonPressed();
        }

        /// <summary>
        /// What each button of the start screen's pregame boost row shows: its state, and "free"
        /// or how many the user has.
        /// </summary>
        private void DescribePregameRow(StringBuilder text)
        {
            var row = UnityEngine.Object.FindObjectOfType<PregameBoostView>();
            if (row == null)
            {
                return;
            }
            text.Append("pregame boosts:");
            foreach (var button in row.boostButtons)
            {
                var states = new[] { button.unlockedButtonState, button.activatedButtonState, button.lockedButtonState, button.deactivatedButtonState };
                int state = Array.FindIndex(states, s => s.activeSelf);
                text.AppendFormat(" {0} {1} {2} |", button.boostType, state < 0 ? "-" : new[] { "Unlocked", "Activated", "Locked", "Deactivated" }[state], button.freeContainer.activeSelf ? "free" : button.counterText.text);
            }
            text.Length--;
            text.AppendLine();
        }
    }
}
