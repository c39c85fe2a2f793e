/*
 * Fills the lives-added confirmation texts on wire-up and on refresh; Continue invokes
 * uiState.livesAdded.callback when it is set and otherwise does nothing.
 */
namespace Alsanor.Futurama
{
	public class LivesAddedMediator : ManagedMediator<ILivesAddedView>
	{
		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.onContinue += Continue;

			RefreshView();
		}

		protected override void TearDown()
		{
			view.onContinue -= Continue;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_livesadded_title");
			view.purchaseSuccessfulText = localizationService.GetText("ui_livesadded_purchase_successful_text");
			view.buttonContinueText = localizationService.GetText("button_continue");
		}

		private void Continue()
		{
			if (uiState.livesAdded.callback != null)
			{
				uiState.livesAdded.callback();
			}
		}
	}
}
