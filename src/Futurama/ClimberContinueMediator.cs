namespace Alsanor.Futurama
{
	/// <summary>
	/// Offered when a climber reaches the top: pay pricing.climberContinuePrice to clear the
	/// climbers and play on, or give up and go to the lost screen.
	/// </summary>
	public class ClimberContinueMediator : ManagedMediator<IClimberContinueView>
	{
		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public HandleGiveUpSignal handleGiveUp { get; set; }

		[Inject]
		public BuyClimberContinueSignal buyClimberContinue { get; set; }

		[Inject]
		public HideBoardSignal hideBoard { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		protected override void WireUp()
		{
			view.onBuyContinue += OnBuyContinue;
			view.onContinue += OnContinue;
		}

		protected override void TearDown()
		{
			view.onBuyContinue -= OnBuyContinue;
			view.onContinue -= OnContinue;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText(LocalizationKey.UI_CLIMBERCONTINUE_TITLE);
			view.callToActionText = localizationService.GetText(LocalizationKey.UI_CLIMBERCONTINUE_DESCRIPTION);
			view.buttonBuyContinueText = localizationService.GetText(LocalizationKey.BUTTON_CLIMBERCONTINUE_BUYCONTINUE);
			view.buttonBuyContinuePriceText = pricing.climberContinuePrice.ToString();
			view.buttonContinueText = localizationService.GetText(LocalizationKey.BUTTON_CLIMBERCONTINUE_CONTINUE);
		}

		/// <summary>
		/// true: when the player is short of currency, BuyClimberContinue opens the shop and tries
		/// again after the purchase.
		/// </summary>
		private void OnBuyContinue()
		{
			IfAcceptingInput(() => {
				buyClimberContinue.Dispatch(true);
			});
		}

		/// <summary>
		/// The give-up path, as on the other out-of-moves offers: the board is hidden and the lost
		/// screen follows after half the hide-phase duration.
		/// </summary>
		private void OnContinue()
		{
			IfAcceptingInput(() => {
				handleGiveUp.Dispatch();
				managedViewEvent.Dispatch(_screenId + "!Quit");

				bool value = false;
				hideBoard.Dispatch(value);

				var mediatorDispatch = managedViewEvent;
				delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () =>
				{
					mediatorDispatch.Dispatch("!ContinueToLost");
				});
			});
		}
	}
}
