namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the score has changed.
	/// </summary>
	public class ScoreUpdatedSignal : Signal<int>
	{
	}
}
