/*
 * Signal named for restarting a level, carrying one string argument.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class RestartLevelSignal : Signal<string>
	{
	}
}
