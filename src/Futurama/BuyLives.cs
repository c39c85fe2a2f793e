/*
 * Refills the user's lives to the maximum for the lives-refill price. When the user can afford it,
 * the refill happens at once, the lives-added view gets the callback and is shown, and the
 * callback is invoked. When the user is short, the command retains itself and opens the
 * out-of-currency flow. After that flow finishes, the command rechecks the balance and either
 * refills or shows the add-lives view. Closing that flow releases the command, and so does the end
 * of the finish handler.
 */
using System;
using Zenject;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;
using strange.extensions.command.impl;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class BuyLives : Command
	{
		[Inject]
		public Action onPurchaseSuccessCallback { get; set; }

		[Inject]
		public IUser user { get; set; }
		[Inject]
		public ILives lives { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public BuyLivesSignal buyLives { get; set; }
		[Inject]
		public IUIState uiState { get; set; }

		public override void Execute()
		{
			if(UserHasSufficientCurrency())
			{
				HandleBuyLives();

				// The callback is stored for the lives-added view and also invoked right here, so
				// it can run more than once.
				uiState.livesAdded.callback = onPurchaseSuccessCallback;
				managedViewEvent.Dispatch("!LivesAdded");

				if(onPurchaseSuccessCallback != null)
					onPurchaseSuccessCallback();
			}
			else
			{
				// For example, a refill price of 12 with 5 on hand requires 7.
				int amountCurrencyRequired = pricing.livesRefillPrice - user.currency;

				// Retain keeps the command from finishing when Execute returns, so the lambda
				// below can still use its injected members after the purchase flow completes.
				Retain();

				uiState.addCurrency.Reset();
				uiState.addCurrency.amountCurrencyRequired = amountCurrencyRequired;
				uiState.addCurrency.onClose = Release;
				uiState.addCurrency.onPurchaseFinished = (bool success)=>
				{
					// The balance is checked again here because the purchase may have failed or
					// may not have covered the full price.
					if(UserHasSufficientCurrency())
					{
						HandleBuyLives();

						if(onPurchaseSuccessCallback != null)
							onPurchaseSuccessCallback();
					}
					else
					{
						managedViewEvent.Dispatch("!AddLives");
					}

					Release();
				};
				managedViewEvent.Dispatch("!OutOfCurrency");
			}
		}

		private bool UserHasSufficientCurrency()
		{
			return user.currency >= pricing.livesRefillPrice;
		}

		private void HandleBuyLives()
		{
			// Both amountBought and amountBeforeBuying receive the lives count from before the
			// refill.
			int amountBeforeBuying = user.lives;
			TrackBuyLives(user.lives, pricing.livesRefillPrice, amountBeforeBuying);
			UpdatedLastRoundStatistics();

			user.currency -= pricing.livesRefillPrice;
			// Lives are set to the maximum whatever the current count, so a user with 4 of 5 pays
			// the same as one with 0.
			user.lives = lives.maxLives;
			saveUser.Dispatch(true);
			updateAppUI.Dispatch();
		}

		/// <summary>
		/// Creates the lives counter at 0 on first use, then increments it.
		/// </summary>
		private void UpdatedLastRoundStatistics()
		{
			if(!lastRoundStatistics.itemsBought.ContainsKey("lives"))
				lastRoundStatistics.itemsBought["lives"] = 0;
			lastRoundStatistics.itemsBought["lives"] += 1;
		}

		private void TrackBuyLives(int amountBought, int amountSpent, int amountBeforeBuying)
		{
			TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData(){
				type = "lives",
				item = "lives",
				amountBought = amountBought,
				amountSpent = amountSpent,
				amountBeforeBuying = amountBeforeBuying
			};

			trackCurrencyTransaction.Dispatch(transactionData);
		}
	}
}
