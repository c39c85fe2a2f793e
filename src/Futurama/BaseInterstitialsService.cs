/*
 * Drives one MoPub interstitial ad unit through request, load and show. Update runs a timer and,
 * while shouldRequestContent is set, asks MoPub for content. The MoPubManager events, filtered by
 * ad unit id, move _moPubRequestState to ContentAvailable, Error or Idle. Show goes ahead only
 * when content is available and nothing is showing; it switches the life cycle service to native
 * mode, can be wrapped by the loading screen, and stores a finish callback. The dismissed event
 * restores Unity mode, runs that callback once and clears the showing flag. Subclasses supply the
 * ad unit id and retry delay, and can hook the start, finish and click moments.
 */
using UnityEngine;

namespace Alsanor.Futurama 
{
	[RequireComponent(typeof(LifeCycleService))]
	[RequireComponent(typeof(LoadingScreenService))]
	public abstract class BaseInterstitialsService : MonoBehaviour 
	{
		protected abstract string _adUnitId { get; }
		protected abstract float _retryDelay { get; }

		private System.Action _onFinish;
		private bool _showing;

		/// <summary>
		/// Starts as None, which lets the first request through. Error and Idle also allow a new
		/// request; only Requesting and ContentAvailable block one.
		/// </summary>
		private RequestState _moPubRequestState;
		private LifeCycleService _lifeCyleService;
		private LoadingScreenService _loadingScreenService;

		public enum RequestState 
		{
			None = 0,
			Idle,
			Requesting,
			ContentAvailable,
			Error
		}

		public bool shouldRequestContent { get; set; }

		public bool contentAvailable {
			get {
                return _moPubRequestState == RequestState.ContentAvailable;
			}
		}

        public void Show(System.Action onFinish, bool useDefaultLoadingscreenBevhaviour = true) {
            // Both early returns still invoke onFinish, so a caller waiting to continue is not
            // left hanging.
            if(_moPubRequestState != RequestState.ContentAvailable) {
                Log.Warning("INTERSTITIAL SERVICE: SHOW CALLED WHILE NO CONTENT IS AVAILABLE", string.Empty);
                onFinish();
                return;
            }

            if(_showing) {
                Log.Warning("INTERSTITIAL SERVICE: SHOW CALLED WHILE ALREADY SHOWING", string.Empty);
                onFinish();
                return;
            }

            _showing = true;

            System.Action startShowing = () => {
                Log.Info("INTERSTITIAL SERVICE: STARTING MOPUB");
                _lifeCyleService.mode = LifeCycleService.Mode.Native;
                MoPub.showInterstitialAd(_adUnitId);
                
                OnStartShowingInterstitial();
            };

            if(useDefaultLoadingscreenBevhaviour)
            {
                // Wraps the caller's callback so the loading screen finishes first and then hands
                // control to it.
                _onFinish = () => {
                    _loadingScreenService.FinishLoading(onFinish);
                };
                // The ad is shown only when the loading screen invokes startShowing.
                _loadingScreenService.StartLoading(startShowing);
            }
            else {
				_onFinish = onFinish;
				startShowing();
            }
        }
        
		virtual protected string Keywords { get { return string.Empty; } }

		virtual protected void Awake() {
			_loadingScreenService = GetComponent<LoadingScreenService>();
			_lifeCyleService = GetComponent<LifeCycleService>();
		}

		virtual protected void OnEnable() {
			MoPubManager.onInterstitialLoadedEvent += OnMoPubInterstitialLoaded;
			MoPubManager.onInterstitialFailedEvent += OnMoPubInterstitialFailedLoading;
			MoPubManager.onInterstitialDismissedEvent += OnMoPubInterstitialDismissed;
			MoPubManager.onInterstitialClickedEvent += OnMoPubInterstitialClicked;
		}

		virtual protected void OnDisable() {
			MoPubManager.onInterstitialLoadedEvent -= OnMoPubInterstitialLoaded;
			MoPubManager.onInterstitialFailedEvent -= OnMoPubInterstitialFailedLoading;
			MoPubManager.onInterstitialDismissedEvent -= OnMoPubInterstitialDismissed;
			MoPubManager.onInterstitialClickedEvent -= OnMoPubInterstitialClicked;
		}

		/// <summary>
		/// Starting at 10 lets the first frame request at once when _retryDelay is below 10. For
		/// example, with _retryDelay 5, 10 plus deltaTime is greater than 5, so the request goes
		/// out and the counter resets to 0.
		/// </summary>
		private float _currentRetryDelay = 10f;
		virtual protected void Update() {
			_currentRetryDelay += Time.deltaTime;

			if(shouldRequestContent && _currentRetryDelay > _retryDelay) {
				RequestMoPubContent();
			}
				
			// The reset happens whether or not a request was sent, so the timer keeps cycling
			// while shouldRequestContent is false.
			if(_currentRetryDelay > _retryDelay) {
				_currentRetryDelay = 0f;
			}
		}
		
		private void RequestMoPubContent() {
			// Keeps a pending load, or a loaded but unshown ad, from being requested again.
			if(IsAlreadyRequestingOrContentAvailable(_moPubRequestState)) {
				return;
			}

			Log.Info("INTERSTITIAL SERVICE: REQUESTING MOPUB CONTENT");
			_moPubRequestState = RequestState.Requesting;
			MoPub.requestInterstitialAd(_adUnitId, Keywords);
		}

		private bool IsAlreadyRequestingOrContentAvailable(RequestState requestState) {
			return ((requestState == RequestState.Requesting) || (requestState == RequestState.ContentAvailable));
		}

		private void OnMoPubInterstitialLoaded(string adUnitId) {
			if(_adUnitId != adUnitId) return;
			Log.InfoFormat("INTERSTITIAL SERVICE: CONTENT LOADED ({0})", adUnitId);
			_moPubRequestState = RequestState.ContentAvailable;
		}

		private void OnMoPubInterstitialFailedLoading(string adUnitId) {
			if(_adUnitId != adUnitId) return;
			Log.InfoFormat("INTERSTITIAL SERVICE: FAILED TO LOAD CONTENT ({0})", adUnitId);
			_moPubRequestState = RequestState.Error;
		}

		private void OnMoPubInterstitialClicked(string adUnitId) {
			// Unlike the other handlers, this one does not compare adUnitId, so a click on any
			// unit reaches OnInterstitialClicked.
			OnInterstitialClicked();
		}

		private void OnMoPubInterstitialDismissed(string adUnitId) {
			if(_adUnitId != adUnitId) return;
			Log.InfoFormat("INTERSTITIAL SERVICE: INTERSTITIAL DISMISSED ({0})", adUnitId);
			// Idle lets the next timer tick request a fresh ad, since a shown ad cannot be shown
			// again.
			_moPubRequestState = RequestState.Idle;
			OnInterstitialDismissed();
			OnFinishedShowingInterstitial();
		}

		private void OnInterstitialDismissed() {
			_lifeCyleService.mode = LifeCycleService.Mode.Unity;
			if(_onFinish != null) {
				_onFinish();
				// Cleared so that a second dismissal does not run the finish callback again.
				_onFinish = null;
			}

			_showing = false;
		}	

        virtual protected void OnStartShowingInterstitial() { }
        virtual protected void OnFinishedShowingInterstitial() { }
        virtual protected void OnInterstitialClicked() { }
	}
}
