/*
 * Lists the kinds of last action, with None as zero.
 */
using Alsanor.Coroutines;

namespace Alsanor.Futurama
{
	public enum LastActionType {
		None = 0,
		Swap,
		UseCompanion,
		UseBoost
	}
}
