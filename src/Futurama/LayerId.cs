/*
 * Numbers the layers from zero upward, so Fields is 0 and Null 6.
 */
namespace Alsanor.Futurama
{
	public enum LayerId {
		Fields = 0,
		Items,
		Covers,
		Tutorial,
		ItemsSwap,
		ItemIcon,
		Null
	}
}
