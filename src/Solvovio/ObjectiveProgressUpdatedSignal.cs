namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the progress of the game's objectives
	/// has been updated.
	/// </summary>
	public class ObjectiveProgressUpdatedSignal : Signal<List<ObjectiveProgress>>
	{

	}
}
