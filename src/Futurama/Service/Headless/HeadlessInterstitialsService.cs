using System;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Interstitials with no native screen, on the MoPub stand-in. Content is requested at once
	/// when it becomes wanted (the game's service asks again each retry period from Update), and a
	/// shown ad is dismissed at once, which calls onFinish. Other ad units' events are ignored.
	/// </summary>
	public class HeadlessInterstitialsService : IInterstitialsService
	{
		private bool _shouldRequestContent;
		private bool _contentAvailable;
		private Action _onFinish;

		public HeadlessInterstitialsService()
		{
			// Backdated by one day, as the game's service does, so the first ad of a session
			// counts as having no recent impression.
			lastImpression = Time.UtcNow().Subtract(new TimeSpan(1, 0, 0, 0));

			MoPubManager.onInterstitialLoadedEvent += OnLoaded;
			MoPubManager.onInterstitialFailedEvent += OnFailed;
			MoPubManager.onInterstitialDismissedEvent += OnDismissed;
		}

		protected virtual string adUnitId
		{
			get { return "YOUR_INTERSTITIAL_PHONE_AD_UNIT_ID"; }
		}

		public DateTime lastImpression { get; private set; }

		public bool shouldRequestContent
		{
			get { return _shouldRequestContent; }
			set
			{
				_shouldRequestContent = value;
				if (_shouldRequestContent && !_contentAvailable)
				{
					MoPub.requestInterstitialAd(adUnitId);
				}
			}
		}

		public bool contentAvailable
		{
			get { return _contentAvailable; }
		}

		/// <summary>
		/// onFinish is always called: at once when nothing can be shown, otherwise on dismissal.
		/// There is no loading screen to wrap the ad in, so the flag changes nothing.
		/// </summary>
		public void Show(Action onFinish, bool useDefaultLoadingscreenBehaviour = true)
		{
			if (!_contentAvailable || _onFinish != null)
			{
				onFinish();
				return;
			}
			_onFinish = onFinish;
			MoPub.showInterstitialAd(adUnitId);
		}

		private void OnLoaded(string id)
		{
			if (id == adUnitId)
			{
				_contentAvailable = true;
			}
		}

		private void OnFailed(string id)
		{
			if (id == adUnitId)
			{
				_contentAvailable = false;
			}
		}

		private void OnDismissed(string id)
		{
			if (id != adUnitId)
			{
				return;
			}
			// The ad is used up; the next one needs a new request.
			_contentAvailable = false;
			lastImpression = Time.UtcNow();
			Action onFinish = _onFinish;
			_onFinish = null;
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
