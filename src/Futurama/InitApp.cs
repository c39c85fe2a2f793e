using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs when the app context has finished its init. Sets the user's language, starts Helpshift
	/// and the CDN downloads, hands the UI roots to the flow, mediates the app view, shows the first
	/// screens and the user's world map, and then tells the view that the app has started.
	/// </summary>
	public class InitApp : Command
	{
		[Inject]
		public IContextView view { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IHelpshiftService helpshift { get; set; }

		[Inject]
		public ICDNContentService cdnContentService { get; set; }

		[Inject]
		public ICDNConfig cdnConfig { get; set; }

		[Inject]
		public InitManagedViewsSignal initManagedViews { get; set; }

		[Inject]
		public MediateViewSignal mediateView { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

		[Inject]
		public IVideoAdsService videoAdsService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IPaymentService paymentService { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		public override void Execute()
		{
			Log.Info("INIT : STARTING APP ...");

			// A user who never picked a language keeps the one the service chose on its own.
			if (user.language != LocalizationService.NO_LANGUAGE_SET)
			{
				localizationService.SetLanguage(user.language);
			}
			// Help and feedback start in the user's language.
			helpshift.Init(user);

			cdnContentService.CleanupDownloadedAssets(cdnConfig.minBundleVersions);
			cdnContentService.Init(true, cdnConfig.startDelaySeconds, cdnConfig.directoriesToSync);
			videoAdsService.Init(settings.videoAdsDeviceBlacklist);
			videoAdsService.Refresh();
			// The store's products, whose prices the shop and the offers show.
			paymentService.RequestProductInfo(pricing.productInfos);

			initManagedViews.Dispatch();
			mediateView.Dispatch(view);
			managedViewEvent.Dispatch("!Init");
			setWorldAndLoadAsync.Dispatch(user.highestWorldIndex, SetWorldAndLoadAsync.Context.Initial);

			((IAppView)view).OnAppStarted();

			Log.Info("INIT : STARTING APP DONE");
		}
	}
}
