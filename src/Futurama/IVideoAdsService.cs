/*
 * Manages rewarded video ads. Init takes a device blacklist, Refresh updates the status, and
 * ShowAd reports the reward through an optional callback.
 */
using System;
using System.Collections.Generic;


namespace Alsanor.Futurama
{
	public interface IVideoAdsService
	{
		VideoAdsStatusUpdatedSignal videoAdsStatusUpdatedSignal{ set; }
		void Init( List<string> deviceBlacklist );
		void Refresh( bool shouldNotifyUserOnReward = false );
		void ShowAd(Action<string, int> onReward = null);
		VideoAdsService.State GetState();
	}
}
