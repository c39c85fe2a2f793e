namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to update the rolling statistics with the result of a level.
	/// </summary>
	public class UpdateAdaptiveDifficultySignal : Signal<LastRoundStatistics.Result>
	{
	}
}
