using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Moves the helping hand of the tutorial view over the cells of the step shown; a step
	/// without a hand, the end of the tutorial and the end of the game hide it.
	/// </summary>
	public class TutorialMediator : Mediator<ITutorialView>
	{
		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		public override void OnRegister()
		{
			showTutorialStep.AddListener(OnShowTutorialStep);
			tutorialFinished.AddListener(HideHelpingHand);
			gameEnded.AddListener(HideHelpingHand);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			tutorialFinished.RemoveListener(HideHelpingHand);
			gameEnded.RemoveListener(HideHelpingHand);
			base.OnRemove();
		}

		private void OnShowTutorialStep(TutorialViewData data)
		{
			// The view needs a start and an end point.
			if (data.helpingHand != null && data.helpingHand.Count > 1)
			{
				view.AnimateHelpingHand(data.helpingHand);
			}
			else
			{
				view.HideHelpingHand();
			}
		}

		private void HideHelpingHand()
		{
			view.HideHelpingHand();
		}
	}
}
