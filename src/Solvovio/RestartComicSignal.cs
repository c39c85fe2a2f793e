/*
 * Parameterless signal named for restarting the comic.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	public class RestartComicSignal : Signal
	{
	}
}
