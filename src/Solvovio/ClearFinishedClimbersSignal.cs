namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to tell game scene to clear all finished climers.
	/// </summary>
	public class ClearFinishedClimbersSignal : Signal<bool>
	{
	}
}
