namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to add card to the collection
	/// </summary>
	public class AddCardToCollectionSignal : Signal<Collection.Card>
	{
	}
}
