namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to buy boosts.
	/// </summary>
	public class BuyBoostsSignal : Signal<bool, Action, BoostType, BoostConfig.Package> 
	{

	}
}
