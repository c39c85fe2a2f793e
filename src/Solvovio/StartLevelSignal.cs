namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal dispatched to start a level. It can be handled to implement different methods of level-switching.
	/// </summary>
	public class StartLevelSignal : Signal<int>
	{
	}
}
