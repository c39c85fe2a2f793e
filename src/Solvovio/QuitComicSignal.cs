namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to quit comic.
	/// </summary>
	public class QuitComicSignal : Signal
	{
	}
}
