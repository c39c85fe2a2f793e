/*
 * Holds win, loss and charge signals, the last round statistics and the user for debugging.
 * OnUpdateDashboard refreshes the display.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IDebugConnectorView : IMediatableView
    {
        HandleWinSignal winSignal { get; set; }
        HandleLossSignal lossSignal { get; set; }
        strange.extensions.signal.impl.Signal chargeSignal { get; set; }

        ILastRoundStatistics lastRoundStatistics { get; set; }
        IUser user { get; set; }

        void OnUpdateDashboard();
    }
} //end namespace
