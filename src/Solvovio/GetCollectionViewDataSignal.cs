/*
 * Signal carrying a Collection and a ReturnValue that listeners fill with CollectionViewData.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class GetCollectionViewDataSignal : Signal<Collection, ReturnValue<CollectionViewData>>
	{
	}
}
