namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	
	/// <summary>
	/// Signal for handling a diamond spin reward
	/// </summary>
	public class HandleDiamondSpinRewardSignal : Signal<HandleDiamondSpinReward.Reward>
	{
	}
}
