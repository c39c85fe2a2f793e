/*
 * Reports whether an ad-funded spin can be offered by writing one Status into the injected
 * ReturnValue, which the caller reads after dispatch.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class GetAdSpinStatus : Command
	{
		public enum Status
		{
			AdsAvailable,
			Timer,
			AdsUnavailable
		}

		[Inject]
		public IVideoAdsService videoAdsService { get; set; }

		[Inject]
		public ISettings settingsConfig { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ReturnValue<Status> returnValue { get; set; }

		public override void Execute()
		{
			returnValue.value = Status.AdsAvailable;

			var state = videoAdsService.GetState();
			if(state == VideoAdsService.State.Error)
			{
				returnValue.value = Status.AdsUnavailable;
			}
			else
			{
				bool hasTimer = GetSecondsUntilNextSpin() > 0;
				bool isOffersUnavailable = state == VideoAdsService.State.OffersUnavailable;
				bool isRefreshingOffers = state == VideoAdsService.State.RefreshingOffers;
				// The ad state overrides the timer: OffersUnavailable or RefreshingOffers give
				// AdsUnavailable even while a wait remains. Otherwise a positive wait gives Timer;
				// for example, nextAdSpinAt 1000 at time 940 leaves 60 seconds.
				var value = isOffersUnavailable || isRefreshingOffers ? Status.AdsUnavailable : hasTimer ? Status.Timer : Status.AdsAvailable;
				returnValue.value = value;
			}
		}

		private int GetSecondsUntilNextSpin()
		{
			int currentTime = Alsanor.ThreadSafe.Time.EpochTime();
			int secondsUntilNextSpin = user.nextAdSpinAt - currentTime;
			return secondsUntilNextSpin;
		}
	}
}
