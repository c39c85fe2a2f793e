namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be dispatched when the Game should be removed.
	/// </summary>
	public class RemoveGameSignal : Signal
	{

	}
}
