namespace Alsanor.Futurama
{
    using System;

    /// <summary>
    /// The out-of-health offer: buy health or give up. health is the bar fill from 0 to 1.
    /// </summary>
    public interface IExtraHealthView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onBuyHealth;
        event Action onContinue;

        float health { set; }
        string extraHealthTitleText { set; }
        string extraHealthMessageText { set; }
        string extraHealthButtonText { set; }
        string extraHealthButtonPriceText { set; }
        string continueButtonText { set; }
    }
}
