using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Moves the round's tutorial to its next step and shows it: its text, its speaker, the helping
	/// hand over the step's cells and whether a tap continues. After the last step the tutorial is
	/// finished; in the first session (world 0, level 0) its end animation follows. An inactive
	/// tutorial is left alone.
	/// </summary>
	public class AdvanceTutorial : Command
	{
		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public ShowFirstSessionEndAnimationSignal showFirstSessionEndAnimation { get; set; }

		public override void Execute()
		{
			if (!tutorial.isActive)
			{
				return;
			}

			if (tutorial.IncrementStep())
			{
				showTutorialStep.Dispatch(CreateViewData(tutorial.GetCurrentStep()));
				return;
			}

			tutorialFinished.Dispatch();
			if (levelDataProvider.currentWorldIndex == 0 && levelDataProvider.currentLevelIndex == 0)
			{
				showFirstSessionEndAnimation.Dispatch();
			}
		}

		private TutorialViewData CreateViewData(TutorialStep step)
		{
			var helpingHand = new List<Vector2F>();
			foreach (int index in step.helpingHand)
			{
				UnityEngine.Vector2 position = board.GetScreenPos(index);
				helpingHand.Add(new Vector2F { x = position.x, y = position.y });
			}

			return new TutorialViewData
			{
				text = step.text,
				speaker = step.speaker,
				helpingHand = helpingHand,
				tapToContinue = tutorial.touchToContinue
			};
		}
	}
}
