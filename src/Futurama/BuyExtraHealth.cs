/*
 * Buys extra health after a round, using the first post-game package from pricing. When the user
 * can afford it, the command tracks the spend and deducts the package price. It then dispatches
 * the finished-climber clear with false, saves immediately, counts the purchase in round
 * statistics, sends the resume event and adds the package's moves as health. A shortfall either
 * opens the out-of-currency flow, with this buy as its callback, or shows the extra-health prompt
 * again.
 */
using Zenject;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyExtraHealth : Command
	{
		[Inject]
		public bool startPurchaseOnOutOfCurrency { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public AddHealthSignal addHealth { get; set; }
		[Inject]
		public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public BuyExtraHealthSignal buyExtraHealth { get; set; }
		[Inject]
		public UpdateBoostsUISignal updateBoostsUI { get; set; }
		[Inject]
		public ITrackingService trackingService { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IUIState uiState { get; set; }

		public override void Execute()
		{
			// Index 0 is always requested here, so repeat purchases in one round get the same
			// package.
			PostGamePackage package = pricing.GetExtraHealthPackage(0);
			if(user.currency >= package.price)
			{
				TrackBuyHealth(package);
				user.currency -= package.price;
				// This passes false, whereas the climber continue passes true.
				clearFinishedClimbers.Dispatch(false);
				saveUser.Dispatch(true);
				lastRoundStatistics.extraHealthBought += 1;
				managedViewEvent.Dispatch("!Resume");
				// Health is added after the resume event has been dispatched.
				addHealth.Dispatch(package.moves);
			}
			else
			{
				if(startPurchaseOnOutOfCurrency)
				{
					BuyExtraHealthSignal buyExtraHealthSignal = buyExtraHealth;
					uiState.addCurrency.Reset();
					// The purchase flow's success flag is passed through as the retry's bool. A
					// successful top-up that is still short reopens the out-of-currency view; a
					// failed one shows the extra-health prompt.
					uiState.addCurrency.onPurchaseFinished = buyExtraHealthSignal.Dispatch;
					uiState.addCurrency.amountCurrencyRequired = package.price - user.currency;
					managedViewEvent.Dispatch("!OutOfCurrency");
				}
				else
				{
					managedViewEvent.Dispatch("!AskForExtraHealth");
				}
			}
		}

		private void TrackBuyHealth(PostGamePackage package)
		{
			// The package's moves are reported as the amount bought.
			TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData(){
				type = "post_boost",
				item = "extra_health",
				amountBought = package.moves,
				amountSpent = package.price,
				amountBeforeBuying = 0
			};

			trackCurrencyTransaction.Dispatch(transactionData);
		}
	}
}
