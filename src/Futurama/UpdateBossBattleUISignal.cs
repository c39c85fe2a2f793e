/*
 * Signal carrying an ObjectiveScored. Dispatch with no argument sends ObjectiveScored.empty.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class UpdateBossBattleUISignal : Signal<ObjectiveScored>
	{
		public void Dispatch() { Dispatch(ObjectiveScored.empty); }
	}
}
