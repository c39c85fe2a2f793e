/*
 * Exposes one settable flag that says whether a warp should happen.
 */
namespace Alsanor.Futurama
{
	public interface IWarpField
	{
		bool shouldWarp { get; set; }
	}
}
