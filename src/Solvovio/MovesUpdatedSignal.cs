namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the amount of moves has been changed.
	/// </summary>
	public class MovesUpdatedSignal : Signal<int, bool>
	{
	}
}
