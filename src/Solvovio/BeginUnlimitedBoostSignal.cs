/*
 * Signal named for beginning an unlimited boost, carrying a boost type and an int.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class BeginUnlimitedBoostSignal : Signal<BoostType, int>
	{
	}
}
