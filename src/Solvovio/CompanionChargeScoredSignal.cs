namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the companion should be charged.
	/// </summary>
	public class CompanionChargeScoredSignal : Signal<int>
	{
	}
}
