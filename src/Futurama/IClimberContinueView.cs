/*
 * Offers a paid continue, with its own price text, and a plain continue, each raised as its own
 * event.
 */
namespace Alsanor.Futurama
{
    using System;
    
    public interface IClimberContinueView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onBuyContinue;
        event Action onContinue;

        string titleText { set; }
        string callToActionText { set; }
        string buttonBuyContinueText { set; }
        string buttonBuyContinuePriceText { set; }
        string buttonContinueText { set; }
    }
}
