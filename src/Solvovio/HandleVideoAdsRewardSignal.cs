namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to handle a video ad reward
	/// </summary>
	public class HandleVideoAdsRewardSignal : Signal<HandleVideoAdsReward.Reward>
	{
	}
}
