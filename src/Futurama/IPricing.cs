/*
 * Exposes read-only prices and the starting currency amount to callers.
 */
namespace Alsanor.Futurama
{
	public partial interface IPricing
	{
		int climberContinuePrice { get; }
		int initialAmountCurrency { get; }
        int livesRefillPrice { get; }
	}
}
