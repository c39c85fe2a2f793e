/*
 * Signal named for claiming collection rewards, carrying one string argument.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class ClaimCollectionRewardsSignal : Signal<string>
	{
	}
}
