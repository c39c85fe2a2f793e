namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal dispatched by the payment service when the status of a payment product changes,
	/// e.g. the SKU for a trial period has been obtained.
	/// </summary>
	public class PaymentServiceStatusChangedSignal : Signal<PaymentService.ProductStatusUpdate>
	{
	}
}
