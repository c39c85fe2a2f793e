using System;
using System.Linq;
using System.Text;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using UnityEngine;
using TMPro;

namespace Headless
{
    /// <summary>
    /// The start screen's part of the host: the pregame boost row its prefab holds, where the
    /// player picks the boosts for the round. Headless views create no screens, so while the flow
    /// shows the start screen the host creates the row and has the app mediate it, as the screen
    /// would; when the screen goes, the row goes with its mediator.
    /// </summary>
    public partial class Host
    {
        private PregameBoostView _pregameRow;

        private void ShowOrDropPregameRow()
        {
            bool startShown = Array.IndexOf(_app.GetInstance<IUIFlow>().screenStack.Split('/', '+'), "Start") >= 0;
            if (startShown && _pregameRow == null)
            {
                _pregameRow = CreatePregameRow();
                _app.GetInstance<MediateViewSignal>().Dispatch(_pregameRow);
            }
            else if (!startShown && _pregameRow != null)
            {
                UnityEngine.Object.Destroy(_pregameRow.gameObject);
                _pregameRow = null;
            }
        }

        /// <summary>
        /// The row with a button for each pregame boost and the boost-introduction tutorial's
        /// overlay, built inactive and then activated, so Awake finds its fields set.
        /// </summary>
        private static PregameBoostView CreatePregameRow()
        {
            var row = new GameObject("PregameBoosts");
            row.SetActive(false);
            var view = row.AddComponent<PregameBoostView>();
            view.selectBoostLabel = Part<TextMeshProUGUI>(row, "SelectBoost");
            view.fishyMealEventSticker = Child(row, "FishyMealSticker");
            view.tutorialOverlay = Child(row, "TutorialOverlay");
            view.tutorialFinger = Child(row, "TutorialFinger");
            view.textContainer = Child(row, "TutorialText");
            view.tutorialText = Part<TextMeshProUGUI>(view.textContainer, "Text");
            view.bubbleTip = Child(view.textContainer, "BubbleTip");
            var types = new[] { BoostType.SuperDroneBulletBombRainbow, BoostType.PrechargeCompanion, BoostType.ColorSort };
            view.boostButtons = Array.ConvertAll(types, type => PregameButton(row, type));
            row.SetActive(true);
            return view;
        }

        private static PregameBoostButton PregameButton(GameObject row, BoostType type)
        {
            var button = Part<PregameBoostButton>(row, type.ToString());
            var parent = button.gameObject;
            button.boostType = type;
            button.lockedButtonState = Child(parent, "Locked");
            button.activatedButtonState = Child(parent, "Activated");
            button.unlockedButtonState = Child(parent, "Unlocked");
            button.deactivatedButtonState = Child(parent, "Deactivated");
            button.freeContainer = Child(parent, "Free");
            button.freeLabel = Part<TextMeshProUGUI>(button.freeContainer, "Label");
            button.counter = Child(parent, "Counter");
            button.counterText = Part<TextMeshProUGUI>(button.counter, "Text");
            button.counterBackground = button.counter.AddComponent<UnityEngine.UI.Image>();
            button.counterGlow = Child(button.counter, "Glow");
            button.counterBuy = Child(parent, "Buy");
            button.counterUnlimited = Child(parent, "Unlimited");
            button.counterUnlimitedBackground = button.counterUnlimited.AddComponent<UnityEngine.UI.Image>();
            button.rectangularGlow = Child(parent, "Glow");
            button.timerObject = Child(parent, "Timer");
            button.unlimitedCountdownTimer = Part<TimerCountDownView>(button.timerObject, "Countdown");
            button.unlimitedCountdownTimer.textField = button.unlimitedCountdownTimer.gameObject.AddComponent<TextMeshProUGUI>();
            return button;
        }

        /// <summary>
        /// A press of the start screen's button for a pregame boost.
        /// </summary>
        private void PressPregameBoost(string type)
        {
            if (_pregameRow == null)
            {
                throw new ArgumentException("no start screen is shown");
            }
            var button = Array.Find(_pregameRow.boostButtons, b => b.boostType.ToString() == type);
            if (button == null)
            {
                throw new ArgumentException("no pregame boost " + type + " (" + string.Join(", ", _pregameRow.boostButtons.Select(b => b.boostType)) + ")");
            }
            button.OnButtonPressed();
        }

        /// <summary>
        /// What each button of the row shows: its state, and "free" or how many the user has.
        /// </summary>
        private void DescribePregameRow(StringBuilder text)
        {
            if (_pregameRow == null)
            {
                return;
            }
            text.Append("pregame boosts:");
            foreach (var button in _pregameRow.boostButtons)
            {
                var state = new[] { button.unlockedButtonState, button.activatedButtonState, button.lockedButtonState, button.deactivatedButtonState }.First(s => s.activeSelf);
                text.AppendFormat(" {0} {1} {2} |", button.boostType, state.name, button.freeContainer.activeSelf ? "free" : button.counterText.text);
            }
            text.Length--;
            text.AppendLine();
        }
    }
}
