/*
 * Shows a boost gift popup: title, texts, boost type and an amount string are pushed in, and it
 * raises a continue event.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IBoostGiftView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onContinue;

        string title { set; }
        string subtitle { set; }
        string info { set; }
        string buttonText { set; }
        BoostType type { set; }
        string amount { set; }
    }
}
