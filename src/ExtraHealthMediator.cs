/*
 * Drives the extra-health screen. It fills the screen's texts and health bar from the pricing
 * package with id 0, and plays the out-of-moves sounds when the screen is shown. It also turns the
 * view's buy and continue events into signals. WireUp and TearDown attach and detach the same two
 * handlers, so each show cycle subscribes exactly once.
 */
using Alsanor.Futurama;

public class ExtraHealthMediator : ManagedMediator<IExtraHealthView>
{
	public const int DEFAULT_HEALTH_PACKAGE_ID = 0;

	[Inject]
	public ILastRoundStatistics lastRoundStatistics { get; set; }

	[Inject]
	public IPricing pricing { get; set; }

	[Inject]
	public HandleGiveUpSignal handleGiveUp { get; set; }

	[Inject]
	public BuyExtraHealthSignal buyExtraHealth { get; set; }

	[Inject]
	public HideBoardSignal hideBoard { get; set; }

	[Inject]
	public DelayedExecutionSignal delayedExecution { get; set; }

	[Inject]
	public ISettings settings { get; set; }

	[Inject]
	public ILevelDataProvider levelDataProvider { get; set; }

	protected override void WireUp()
	{
		view.onBuyHealth += OnBuyHealth;
		view.onContinue += OnContinue;
	}

	protected override void TearDown()
	{
		view.onBuyHealth -= OnBuyHealth;
		view.onContinue -= OnContinue;
	}

	protected override void OnShow()
	{
		audioService.Play(AudioId.OutOfMoves, CharacterId.Default);
		audioService.Play(AudioId.CharacterOutOfMoves, levelDataProvider.currentLevel.characterId);

		base.OnShow();
	}

	public override void RefreshView()
	{
		PostGamePackage package = pricing.GetExtraHealthPackage(DEFAULT_HEALTH_PACKAGE_ID);

		view.extraHealthTitleText = localizationService.GetText("ui_extrahealth_title");
		view.extraHealthMessageText = localizationService.GetText("ui_extrahealth_text", package.moves);
		view.extraHealthButtonText = localizationService.GetText("button_extrahealth_buyhealth");
		view.extraHealthButtonPriceText = package.price.ToString();
		view.continueButtonText = localizationService.GetText("button_extrahealth_continue");
		// The view takes this as a fraction of the bar, so a package of 50 moves shows 0.5 and one
		// of 100 moves fills it.
		view.health = package.moves / 100f;
	}

	private void OnContinue()
	{
		IfAcceptingInput(() => {
			handleGiveUp.Dispatch();
			managedViewEvent.Dispatch(_screenId + "!Quit");

			bool value = false;
			hideBoard.Dispatch(value);

			// The signal is copied to a local so the delayed callback keeps its own reference
			// instead of reading the mediator's property when it fires.
			var mediatorDispatch = managedViewEvent;
			// The wait is half the board-hide phase: with a phase of 1.0 s, "!ContinueToLost" is
			// dispatched 0.5 s after the board starts hiding.
			delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () =>
			{
				mediatorDispatch.Dispatch("!ContinueToLost");
			});
		});
	}

	private void OnBuyHealth()
	{
		IfAcceptingInput(() => {
			buyExtraHealth.Dispatch(true);
		});
	}
}
