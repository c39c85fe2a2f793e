/*
 * Shows the offer popup for the daily bucks pack. RefreshView fills the texts from the pricing
 * data and the store price. OnBuy stores a purchase-finished callback in uiState, then starts the
 * payment. OnClose advances to the next level.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class DailyBucksPopupMediator : ManagedMediator<IDailyBucksPopupView>
	{
		public const string SHOW_ONCE_MARKER = "dbpopup";

		[Inject]
		public IPaymentService paymentService {
			get;
			set;
		}

		[Inject]
		public IPricing pricing {
			get;
			set;
		}

		[Inject]
		public TrackPaymentFunnelSignal trackPaymentFunnel {
			get;
			set;
		}

		[Inject]
		public AdvanceToNextLevelSignal advanceToNextLevel {
			get;
			set;
		}

		[Inject]
		public ILoadingScreenService loadingScreenService {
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

		protected override void WireUp()
		{
			view.onBuy += OnBuy;
			view.onClose += OnClose;
		}

		protected override void TearDown()
		{
			view.onBuy -= OnBuy;
			view.onClose -= OnClose;
		}

		protected override void OnShow ()
		{
			loadingScreenService.FinishLoading ();
			base.OnShow ();
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText ("ui_daily_bucks_info_title");
			view.description1Text = localizationService.GetText ("ui_daily_bucks_info_description1", pricing.dailyBucksPack.duration);
			view.description2Text = localizationService.GetText ("ui_daily_bucks_info_description2", pricing.dailyBucksPack.bucksAmount);
			view.description3Text = localizationService.GetText ("ui_daily_bucks_info_description3");
			// The badge shows the total over the whole pack, which is duration times the daily
			// amount. For example, 30 days of 10 bucks gives 300.
			view.badgeText = localizationService.GetText ("ui_daily_bucks_info_description_upto", pricing.dailyBucksPack.duration * pricing.dailyBucksPack.bucksAmount);
			view.priceText = paymentService.GetPrice (pricing.dailyBucksPack.productIdentifier);
		}

		// -- BUTTONS
		private void OnBuy()
		{
			if (IsAcceptingInput ()) {
				// The dispatcher is copied so the purchase callback, which may run later, uses
				// this instance.
				var managedViewEvent_ = managedViewEvent;
				uiState.dailyBucks.shouldContinueOnClose = true;
				// This runs whether or not the purchase succeeds; tracking happens only on
				// success.
				uiState.addCurrency.onPurchaseFinished = (success) => 
				{
					managedViewEvent_.Dispatch ("!AddCurrency");
					if (success) {
						trackingService.TrackEvent ("Offer", new Dictionary<string, object> () { { "st1", "Buy" }, { "st2", "hc_subscription" } });
					}
				};
				string productId = pricing.dailyBucksPack.productIdentifier;
				TrackPaymentFunnel ("product_clicked", productId);
				// The callback and tracking are set up before Buy, so they are in place when the
				// purchase result arrives.
				managedViewEvent.Dispatch ("!PaymentStarted");
				paymentService.Buy (productId);
			}
		}

		private void OnClose()
		{
			if (IsAcceptingInput ()) {
				trackingService.TrackEvent("Offer",new Dictionary<string, object>() { {"st1","Close"},{"st2","hc_subscription"}});
				bool shouldShowLevelPopup = true;
				// Closing the popup moves on to the next level and asks for the level popup.
				advanceToNextLevel.Dispatch (_screenId, shouldShowLevelPopup);
			}
		}

		// -- Tracking
		void TrackPaymentFunnel (string step, string productSelected = null)
		{
			trackPaymentFunnel.Dispatch (new TrackingCall.PaymentFunnelData () {
				step = step,
				stepData = productSelected
			});
		}
	}
}
