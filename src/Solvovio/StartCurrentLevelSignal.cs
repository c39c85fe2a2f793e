/*
 * Parameterless signal named for starting the current level.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class StartCurrentLevelSignal : Signal
	{
	}
}
