/*
 * Announces an unlocked boost: texts and the boost type are pushed in, and continue is the only
 * event it raises.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IBoostUnlockedView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onContinue;

        string title { set; }
        string subtitle { set; }
        string info { set; }
        string buttonText { set; }
        BoostType type { set; }
    }
}
