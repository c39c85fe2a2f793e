namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal used to track currency transactions.
	/// </summary>
	public class TrackCurrencyTransactionSignal : Signal<TrackCurrencyTransaction.TransactionData>
	{
	}
}
