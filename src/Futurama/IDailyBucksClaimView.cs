/*
 * Setup fills the cells from their states and an amount string, and SetButtonState switches
 * claiming on or off. Close and claim come back as events.
 */
using Alsanor.Strange.Mediators;
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IDailyBucksClaimView : IWireableView, IMediatableView
    {
        event Action onClose;
        event Action onClaim;

        string titleText { set; }
        string claimButtonText { set; }
        string infoText { set; }

        void Setup(List<DailyBuckCellView.State> cellStates, string bucksAmount);
        void SetButtonState(bool canClaim);
    }
}
