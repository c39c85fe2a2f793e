namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to create an instance of a level-model and add it to the levelModel DB.
	/// </summary>
	public class AddNewLevelSignal : Signal<string, int>
	{
	}
}
