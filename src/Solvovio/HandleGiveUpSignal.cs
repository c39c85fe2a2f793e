namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to initiate a give up in the middle of a run
	/// </summary>
	public class HandleGiveUpSignal : Signal
	{
	}
}
