/*
 * Holds the ad wheel and the diamond wheel views, exposes whichever is current, and switches
 * between them.
 */
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface ISpinWindowView : IWireableView
	{
        AdSpinView adView { get; }
        DiamondWheelView diamondView { get; }
		ISpinView currentWheel { get; }
        void ToggleActiveWheel(bool animate);

        void ShowDiamondWheel();
	}
}
