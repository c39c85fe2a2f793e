/*
 * Shows a prompt when game content is missing and drives the download the player chooses from it.
 * OnShow reads the prompt kind from uiState.contentMissing. RefreshView turns that kind into
 * localized texts and a button layout. Button events from the view start a download, close the
 * prompt, open the update site or retry after being offline. During a blocking download,
 * OnSlowUpdate polls the asset and CDN services and asks ShouldShowContentMissingSignal again
 * until required content is present. It then hands control to the stored onDownloadFinished
 * callback, or closes the prompt.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ContentMissingMediator : ManagedMediator<IContentMissingView>
	{
		// -- Dependencies
		[Inject]
		public SlowUpdateSignal slowUpdate {
			get;
			set;
		}

		[Inject]
		public IAssetService assetService {
			get;
			set;
		}

		[Inject]
		public ICDNContentService cdnContentService {
			get;
			set;
		}

		[Inject]
		public IWorldConfig worldConfig {
			get;
			set;
		}

		[Inject]
		public SetWorldAndLoadAsyncSignal loadWorldAsync {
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
		public DelayedExecutionSignal delayedExecution {
			get;
			set;
		}

		[Inject]
		public ILevelDataProvider levelDataProvider {
			get;
			set;
		}

		[Inject]
		public IUser user {
			get;
			set;
		}

		[Inject]
		public IUserDataService userData {
			get;
			set;
		}

		[Inject]
		public RedirectToUpdateSiteSignal redirectToUpdateSite {
			get;
			set;
		}

		[Inject]
		public ShouldShowContentMissingSignal shouldShowContentMissing {
			get;
			set;
		}

		// -- Mediator Lifecycle
		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onDownload += OnDownload;
			view.onDownloadMobile += OnDownloadMobile;
			view.onUpdateApp += OnUpdateApp;
			view.onOffline += OnOffline;
			slowUpdate.AddListener (OnSlowUpdate);
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onDownload -= OnDownload;
			view.onDownloadMobile -= OnDownloadMobile;
			view.onUpdateApp -= OnUpdateApp;
			view.onOffline -= OnOffline;
			slowUpdate.RemoveListener (OnSlowUpdate);
		}
		
		public override void RefreshView()
		{
			// Each prompt kind maps to one text key. For example, EarlyMobileDataDownload gives
			// "ui_contentmissing_earlydownload_mobile". Any other value, such as Offline or None,
			// falls through to "ui_contentmissing_info".
			string infoTextKey = _contentMissingPrompt == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing ? "ui_contentmissing_required" :
				_contentMissingPrompt == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload ? "ui_contentmissing_earlydownload" :
				_contentMissingPrompt == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload ? "ui_contentmissing_earlydownload_mobile" :
				_contentMissingPrompt == ShouldShowContentMissing.ContentMissingPrompt.AppUpdateRequired ? "ui_contentmissing_update_required" :
					"ui_contentmissing_info";
			
			view.titleText = localizationService.GetText ("ui_contentmissing_title");
			view.infoText = localizationService.GetText (infoTextKey);
			view.downloadButtonText = localizationService.GetText ("ui_contentmissing_download");
			view.remindMeButtonText = localizationService.GetText ("ui_contentmissing_remindme");
			view.alwaysButtonText = localizationService.GetText ("ui_contentmissing_always");
			view.wifiOnlyButtonText = localizationService.GetText ("ui_contentmissing_wifionly");
			view.updateAppButtonText = localizationService.GetText ("ui_contentmissing_update_now");
			view.offlineButtonText = localizationService.GetText ("ui_contentmissing_button_retry");
			view.yesButtonText = localizationService.GetText ("ui_contentmissing_yes");
			// Clears the busy spinner set by OnOffline, because a retry that still finds content
			// missing ends by calling RefreshView.
			view.offlineButtonBusy = false;
			view.SetButtonState (_contentMissingPrompt);
		}

		protected override void OnShow()
		{
			// The prompt kind is fixed here for the life of the showing; only an offline retry
			// replaces it later.
			_contentMissingPrompt = uiState.contentMissing.contentMissingPrompt;
			// Polling stays off until the player picks a blocking download.
			_updateDownloadStatus = false;
			loadingScreenService.FinishLoading ();
			base.OnShow();
		}

		// -- Callbacks
		private bool _updateDownloadStatus;
		/// <summary>
		/// Holds the status seen on the last tick, so the info text is rewritten only when the
		/// status changes.
		/// </summary>
		private AssetService.DownloadStatus _previousDownloadStatus;
		private ShouldShowContentMissing.ContentMissingPrompt _contentMissingPrompt;

		void OnSlowUpdate (float deltaTime)
		{
			// Only a blocking download, started by StartDownloadProcess(true), sets this flag.
			if (_updateDownloadStatus) {
				AssetService.DownloadStatus downloadStatus = assetService.GetDownloadStatus ();
				if (downloadStatus != _previousDownloadStatus) {
					if (uiState.contentMissing.onlyCheckRequiredContent) {
						view.infoText = localizationService.GetText ("ui_contentmissing_downloading");
					} else {
						view.infoText = string.Format ("{0} {1} / {2}", localizationService.GetText ("ui_contentmissing_downloading_packages"), cdnContentService.syncedDirectoriesCount, cdnContentService.directoriesCount);
					}
					_previousDownloadStatus = downloadStatus;
				}

				// When only required content is checked, this does not wait for a full sync; the
				// check is repeated on every tick instead.
				if(cdnContentService.IsSynced() || uiState.contentMissing.onlyCheckRequiredContent)
				{
					ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> contentMissingPrompt = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
					shouldShowContentMissing.Dispatch(uiState.contentMissing.globalLevelIndex, uiState.contentMissing.onlyCheckRequiredContent, contentMissingPrompt);
					// Any result other than RequiredContentMissing counts as done, including the
					// early-download kinds.
					if(contentMissingPrompt.value != ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing)
					{
						OnFinished ();
					}
				}
			}
		}

		void StartDownloadProcess(bool blocking)
		{
			cdnContentService.isEnabled = true;
			// Gives the download priority to the world that contains the waiting level, found from
			// its global level index.
			cdnContentService.SetPriorityToWorld (LevelDataProvider.CalculateWorldIndex (uiState.contentMissing.globalLevelIndex));
			// A blocking download keeps the prompt open and shows only the download spinner. A
			// non-blocking one closes the prompt and leaves the CDN service enabled.
			if (blocking) {
				view.SetButtonState (ShouldShowContentMissing.ContentMissingPrompt.Downloading);
				_updateDownloadStatus = true;
			} else {
				Close ();
			}
		}

		void OnFinished()
		{
			// The callback is cleared after it runs, so it fires at most once. With no callback,
			// or while input is blocked, the prompt just closes.
			if (uiState.contentMissing.onDownloadFinished != null && IsAcceptingInput ()) {
				uiState.contentMissing.onDownloadFinished ();
				uiState.contentMissing.onDownloadFinished = null;
				_updateDownloadStatus = false;
			} else {
				Close ();
			}
		}

		void Close()
		{
			audioService.Play (AudioId.NegativeButton);
			// The dispatcher is copied into a local, so the deferred lambda uses this instance.
			// The close event, screen id plus "!Close", is sent only after the loading screen has
			// started.
			var managedViewEvent_ = managedViewEvent;
			IfAcceptingInput(() => 
				loadingScreenService.StartLoading(() => managedViewEvent_.Dispatch (_screenId + "!Close"))
			);
			_updateDownloadStatus = false;
		}

		void SetDownloadOverMobile(bool downloadOverMobile)
		{
			// Both flags are the inverse of the argument, and the user record is saved to disk at
			// once.
			user.hasDownloadWIFIOnly = !downloadOverMobile;
			assetService.downloadOnWIFIOnly = !downloadOverMobile;
			userData.WriteToDisk (user.ExportLocal ());
		}

		// -- View event handlers
		private void OnDownload ()
		{
			// Tapping download while on carrier data allows mobile downloads. On any other
			// connection it sets WiFi-only.
			SetDownloadOverMobile (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
			StartDownloadProcess (true);
		}

		private void OnDownloadMobile ()
		{
			// Mobile data is allowed outright, and the download is non-blocking, so the prompt
			// closes.
			SetDownloadOverMobile (true);
			StartDownloadProcess (false);
		}

		private void OnClose ()
		{
			Close ();
		}

		private void OnUpdateApp ()
		{
			redirectToUpdateSite.Dispatch ();
		}

		private void OnOffline ()
		{
			view.offlineButtonBusy = true;

			const float retryDelay = 3f; // sec
			// After 3 seconds the check runs again, but only if the view is still active. A result
			// of None closes the prompt; any other result becomes the new prompt and redraws the
			// view.
			delayedExecution.Dispatch (retryDelay, () => {
				if (_viewState == UIFlow.ViewState.Active) {
					ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> contentMissingPrompt = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> ();
					shouldShowContentMissing.Dispatch (uiState.contentMissing.globalLevelIndex, uiState.contentMissing.onlyCheckRequiredContent, contentMissingPrompt);

					if(contentMissingPrompt.value != ShouldShowContentMissing.ContentMissingPrompt.None) {
						_contentMissingPrompt = contentMissingPrompt.value;
						_updateDownloadStatus = false;
						RefreshView ();
					} else {
						Close();
					}
				}
			});
		}
	}
}
