/*
 * Signal named for advancing to the next level, carrying a string and a bool.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class AdvanceToNextLevelSignal : Signal<string, bool>
	{
	}
}
