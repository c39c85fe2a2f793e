/*
 * Sends a hard-currency transaction call with the injected transaction data, the user's
 * app-tracking data and last-round statistics.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class TrackCurrencyTransaction : TrackBase
	{
		[Inject]
		public TransactionData transactionData { get; set; }

		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.HardCurrencyTransaction,
				transactionData = transactionData,
			};

			FillUserData(trackingCall);
			FillRoundStats(trackingCall);

			trackingService.Track(trackingCall);
		}

		/// <summary>
		/// Plain payload for one currency transaction, attached as-is to the tracking call.
		/// </summary>
		public class TransactionData
		{
			public string type { get; set; }
			public int amountSpent { get; set; }
			public int amountBought { get; set; }
			public int amountBeforeBuying { get; set; }
			public string item { get; set; }
			public string id { get; set; }
		}
	}
}
