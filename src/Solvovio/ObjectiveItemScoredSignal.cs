/*
 * Signal carrying an ObjectiveScored value to its listeners.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class ObjectiveItemScoredSignal : Signal<ObjectiveScored>
	{
	}
}
