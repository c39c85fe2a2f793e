/*
 * Buys a continue for a climber round, at a price taken from pricing. When the user can afford it,
 * the command tracks the spend and updates round statistics before deducting the price. It then
 * dispatches the finished-climber clear with true, saves immediately, plays a spend sound and
 * sends the resume view event. When the user is short, it either opens the out-of-currency flow or
 * shows the continue prompt again.
 */
using Zenject;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class BuyClimberContinue : Command
	{
		[Inject]
		public bool startPurchaseOnOutOfCurrency { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public BuyClimberContinueSignal buyClimberContinue { get; set; }
		[Inject]
		public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }
		[Inject]
		public ITrackingService trackingService { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public IUIState uiState { get; set; }

		public override void Execute()
		{
			int price = pricing.climberContinuePrice;
			if(user.currency >= price)
			{
				// Tracking and statistics run before the deduction. Neither reads user.currency,
				// so this order does not change what they record.
				TrackBuyClimberContinue(price);
				UpdatedLastRoundStatistics();

				user.currency -= price;
				clearFinishedClimbers.Dispatch(true);
				saveUser.Dispatch(true);
				audioService.Play(AudioId.SpendCurrency, CharacterId.Default);
				managedViewEvent.Dispatch("!Resume");
			}
			else
			{
				if(startPurchaseOnOutOfCurrency)
				{
					BuyClimberContinueSignal buyClimberContinueSignal = buyClimberContinue;
					uiState.addCurrency.Reset();
					// The signal's Dispatch is used directly as the callback, so the purchase
					// flow's success flag becomes the retry's bool. After a successful top-up that
					// still falls short, the retry reopens the out-of-currency flow. After a
					// failed one, the retry shows the continue prompt.
					uiState.addCurrency.onPurchaseFinished = buyClimberContinueSignal.Dispatch;
					// For example, a price of 9 with 4 on hand requires 5.
					uiState.addCurrency.amountCurrencyRequired = price - user.currency;
					managedViewEvent.Dispatch("!OutOfCurrency");
				}
				else
				{
					managedViewEvent.Dispatch("!AskForClimberContinue");
				}
			}
		}

		/// <summary>
		/// Counts the continue in itemsBought, creating the entry at 0 if needed. It also counts
		/// the continue as a used boost: in purchasedBoostsUsed for payers and in boostsUsed for
		/// everyone else.
		/// </summary>
		private void UpdatedLastRoundStatistics()
		{
			if(!lastRoundStatistics.itemsBought.ContainsKey("climber_continue"))
				lastRoundStatistics.itemsBought["climber_continue"] = 0;
			lastRoundStatistics.itemsBought["climber_continue"] += 1;

			int amount;
			if(trackingService.playerIsPayer)
			{
				// If the key is missing, TryGetValue leaves amount at 0, so the first use writes
				// 1.
				lastRoundStatistics.purchasedBoostsUsed.TryGetValue(BoostType.ClimberContinue, out amount);
				lastRoundStatistics.purchasedBoostsUsed[BoostType.ClimberContinue] = amount + 1;
			}
			else
			{
				lastRoundStatistics.boostsUsed.TryGetValue(BoostType.ClimberContinue, out amount);
				lastRoundStatistics.boostsUsed[BoostType.ClimberContinue] = amount + 1;
			}
		}

		private void TrackBuyClimberContinue(int price)
		{
			// The amount before buying is always recorded as 0, and exactly one continue is
			// recorded as bought.
			TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData(){
				type = "post_boost",
				item = "climber_continue",
				amountBought = 1,
				amountSpent = price,
				amountBeforeBuying = 0
			};

			trackCurrencyTransaction.Dispatch(transactionData);
		}
	}
}
