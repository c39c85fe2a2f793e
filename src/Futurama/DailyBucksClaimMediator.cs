/*
 * Shows the daily bucks subscription grid and lets the player claim once per calendar day.
 * RefreshView derives a state for each day from user.dailyBucks and today's index, which is the
 * number of whole days since the subscription started. OnClaim marks today as claimed, credits
 * currency, saves at once and redraws the grid. OnSlowUpdate keeps a countdown to midnight
 * current.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Futurama;
using Alsanor.ThreadSafe;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
	public class DailyBucksClaimMediator : ManagedMediator<IDailyBucksClaimView>
	{
		// -- Constants
		private const string TIME_FORMAT_STRING = "{0:00}:{1:00}:{2:00}";

		[Inject]
		public IPricing pricing {
			get;
			set;
		}

		[Inject]
		public IUser user {
			get;
			set;
		}

		[Inject]
		public SaveUserSignal saveUser {
			get;
			set;
		}

		[Inject]
		public SlowUpdateSignal slowUpdate {
			get;
			set;
		}

		[Inject]
		public IUIState uiState {
			get;
			set;
		}

		[Inject]
		public ITrackingService trackingService {
			get;
			set;
		}

		// -- Private attributes
		private int readyToClaimIndex;

		// -- Mediator Lifecycle
		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onClaim += OnClaim;
			slowUpdate.AddListener (OnSlowUpdate);
			trackingService.TrackEvent("hc_subscription", new Dictionary<string, object>(){{"st1","Open"}});
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onClaim -= OnClaim;
			slowUpdate.RemoveListener (OnSlowUpdate);
		}
		
		public override void RefreshView()
		{
			view.titleText = localizationService.GetText ("ui_daily_bucks_claim_title");
			view.claimButtonText = localizationService.GetText ("ui_daily_bucks_claim_button");
			
			List<DailyBuckCellView.State> cellStates = new List<DailyBuckCellView.State>(user.dailyBucks.duration);
			int currentIndex = GetIndexOfToday ();
			bool canClaim = false;
			// A claim needs today's slot in range and unclaimed, and today's date after the date
			// of the last claim. Together these allow at most one claim per calendar day.
			if (currentIndex >= 0 && currentIndex < user.dailyBucks.claimedDays.Length)
			{
				canClaim = !user.dailyBucks.claimedDays[currentIndex] && Time.Now ().Date > user.dailyBucks.lastClaim;
			}
			// For example, with duration 7, index 2, claimedDays[0] true and [1] false, and
			// canClaim true, the cells are Claimed, Missed, ReadyToClaim, then Future four times.
			for (int i = 0; i < user.dailyBucks.duration; i++) {
				DailyBuckCellView.State cellState = DailyBuckCellView.State.Future;
				if (i < currentIndex)
				{
					cellState = user.dailyBucks.claimedDays[i] ? DailyBuckCellView.State.Claimed : DailyBuckCellView.State.Missed;
				}
				else if (i == currentIndex)
				{
					cellState = canClaim ? DailyBuckCellView.State.ReadyToClaim : DailyBuckCellView.State.Claimed;
				}
				cellStates.Add(cellState);
			}

			view.Setup (cellStates, user.dailyBucks.bucksAmount.ToString());
			view.SetButtonState (canClaim);
			
			RefreshInfoText ();
		}

		private void OnSlowUpdate(float deltaTime)
		{
			RefreshInfoText ();
		}

		private void RefreshInfoText()
		{
			var now = Time.Now ();
			var timeUntilTomorrow = (now.Date.AddDays (1) - Time.Now ());
			// The hours come from TotalHours, so they are not capped at 24. For example, 5 h 3 m 9
			// s formats as "05:03:09".
			var tomorrowDurationString = string.Format (TIME_FORMAT_STRING, (int)timeUntilTomorrow.TotalHours, timeUntilTomorrow.Minutes, timeUntilTomorrow.Seconds);
			view.infoText = localizationService.GetText ("ui_daily_bucks_claim_info_next", tomorrowDurationString);
		}

		// -- Callbacks
		void OnClose ()
		{
			if (IsAcceptingInput ()) {
				trackingService.TrackEvent ("Offer", new Dictionary<string, object>() { { "st1", "Close" }, {"st2","hc_subscription"} });
				managedViewEvent.Dispatch ("!Close");
				// The starter pack follows the close only if it has not been bought and the flag
				// is set. The flag is cleared either way, so this happens at most once.
				if (!user.hasBoughtStarterPack && uiState.dailyBucks.shouldShowStarterPackOnClose) {
					var managedViewEvent_ = managedViewEvent;
					uiState.addCurrency.onPurchaseFinished = (success) => managedViewEvent_.Dispatch ("!ShowWorldMap");
					managedViewEvent.Dispatch ("!ShowStarterPack");
				}
				uiState.dailyBucks.shouldShowStarterPackOnClose = false;
			}
		}

		void OnClaim ()
		{
			if (IsAcceptingInput ()) {
				var currentIndex = GetIndexOfToday ();
				// The index is never negative, since GetIndexOfToday clamps it at 0, so only the
				// upper bound is checked here.
				if (currentIndex < user.dailyBucks.claimedDays.Length && !user.dailyBucks.claimedDays [currentIndex]) {
					if (Time.Now ().Date > user.dailyBucks.lastClaim) {
						user.dailyBucks.claimedDays [currentIndex] = true;
						user.dailyBucks.lastClaim = Time.Now ().Date;
						// The amount credited comes from pricing.dailyBucksPack.
						user.currency += pricing.dailyBucksPack.bucksAmount;
						const bool immediateWrite = true;
						trackingService.TrackEvent ("hc_subscription", new Dictionary<string, object>(){{"st1","Claim"}});
						saveUser.Dispatch (immediateWrite);
					}
				}

				// The redraw runs even when nothing was claimed.
				RefreshView ();
			}
		}

		private int GetIndexOfToday()
		{
			// Whole days since subscriptionStart, rounded down and clamped to 0. For example, 2.7
			// days gives 2, and a start date in the future gives 0.
			return Mathf.Max(0, Mathf.FloorToInt((float)((Time.Now() - user.dailyBucks.subscriptionStart).TotalDays)));
		}
	}
}
