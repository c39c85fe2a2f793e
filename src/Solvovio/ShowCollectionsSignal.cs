namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to indicate that the collection screen should be reopened
	/// </summary>
	public class ShowCollectionsSignal : Signal
	{
	}
}
