namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to clone an instance of a level-model and add it to the levelModel DB.
	/// </summary>
	public class CloneLevelSignal : Signal<string, int>
	{
	}
}
