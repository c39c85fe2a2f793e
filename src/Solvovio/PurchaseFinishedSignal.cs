namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal dispatched by PaymentService when a purchase has finished
	/// </summary>
	public class PurchaseFinishedSignal : Signal<PaymentService.PurchaseResult, string>
	{
	}
}
