namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the progress of the game's boss's
	/// has been updated.
	/// </summary>
	public class BossBattleProgressUpdatedSignal : Signal<BossBattleProgress>
	{
	}
}
