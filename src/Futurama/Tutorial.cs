using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The in-game tutorial of one level: its steps, shown one after the other. It is active from
	/// the start while it has steps, and turns inactive after the last one.
	/// </summary>
	public class Tutorial : ITutorial
	{
		private const string KEY_TOUCH_TO_CONTINUE = "touchToContinue";
		private const string KEY_SHOW_HINTS = "showHints";
		private const string KEY_STEPS = "steps";
		private const string KEY_FREE_BOOST = "freeBoost";
		private const string KEY_BOOST_ENABLED = "boostEnabled";
		private const string KEY_SHOW_ARROW = "showArrow";
		private const string KEY_REPEAT_ENDLESS = "repeatEndless";
		private const string KEY_SPEAKER = "speaker";
		private const string KEY_TEXT = "text";
		private const string KEY_HELPING_HAND = "helpingHand";

		private List<TutorialStep> _steps;

		/// <summary>
		/// A tutorial without steps, for levels that have none.
		/// </summary>
		public Tutorial()
		{
			_steps = new List<TutorialStep>();
			Reset();
		}

		public bool isActive { get; private set; }

		public bool hasSteps
		{
			get { return _steps.Count > 0; }
		}

		public bool touchToContinue { get; private set; }

		public bool showHints { get; private set; }

		/// <summary>
		/// -1 before the first step.
		/// </summary>
		public int stepIndex { get; private set; }

		/// <summary>
		/// Null before the first step and after the last.
		/// </summary>
		public TutorialStep GetCurrentStep()
		{
			return GetStep(stepIndex);
		}

		public TutorialStep GetPreviousStep()
		{
			return GetStep(stepIndex - 1);
		}

		/// <summary>
		/// Moves to the next step. Returns false after the last one and deactivates the tutorial.
		/// </summary>
		public bool IncrementStep()
		{
			stepIndex++;
			if (stepIndex < _steps.Count)
			{
				return true;
			}

			isActive = false;
			return false;
		}

		/// <summary>
		/// Moves one step back, at most to before the first step; false when it could not.
		/// </summary>
		public bool DecrementStep()
		{
			if (stepIndex < 0)
			{
				return false;
			}

			stepIndex--;
			return true;
		}

		/// <summary>
		/// Goes back to before the first step, active again if there are steps.
		/// </summary>
		public void Reset()
		{
			stepIndex = -1;
			isActive = hasSteps;
		}

		public void Update(JSONNode data)
		{
			touchToContinue = data.GetBoolean(KEY_TOUCH_TO_CONTINUE);
			showHints = data.GetBoolean(KEY_SHOW_HINTS);
			_steps = data.GetNode(KEY_STEPS).ToList(node => new TutorialStep
			{
				speaker = EnumUtils.ParseEnum<TutorialStep.Speaker>(node.GetString(KEY_SPEAKER, TutorialStep.Speaker.Instructor.ToString())),
				text = node.GetString(KEY_TEXT),
				helpingHand = node.GetNode(KEY_HELPING_HAND, new JSONArray()).ToList(cell => cell.AsInt()),
				freeBoost = EnumUtils.ParseEnum<BoostType>(node.GetString(KEY_FREE_BOOST, BoostType.None.ToString())),
				boostEnabled = node.GetBoolean(KEY_BOOST_ENABLED),
				showArrow = node.GetBoolean(KEY_SHOW_ARROW),
				repeatEndless = node.GetBoolean(KEY_REPEAT_ENDLESS)
			});
			Reset();
		}

		private TutorialStep GetStep(int index)
		{
			return index >= 0 && index < _steps.Count ? _steps[index] : null;
		}
	}
}
