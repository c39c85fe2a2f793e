/*
 * Parameterless signal named for the world map having loaded.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class WorldMapLoadedSignal : Signal
	{
	}
}
