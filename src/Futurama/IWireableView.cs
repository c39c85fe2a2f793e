/*
 * Extends a mediatable view with a setter for its orientated view and a refresh call.
 */
namespace Alsanor.Futurama
{
	using Alsanor.Strange.Mediators;


	public interface IWireableView : IMediatableView
	{
		IOrientatedView orientatedView { set; }

		void Refresh();
	}
}
