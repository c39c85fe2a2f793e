/*
 * Holds a settable spreading flag and a count of moves made without a spread.
 */
namespace Alsanor.Futurama
{
	public interface IViralSpread
	{
		bool isSpreading { get; set; }
		int movesWithoutSpread { get; set; }
	}
}
