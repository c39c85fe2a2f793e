/*
 * Failed purchase view with title, info and retry texts that raises onRetry or onClose.
 */
using Alsanor.Futurama.UI;
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IPurchaseFailedView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onRetry;
        event Action onClose;
        string titleText { set; }
        string infoText { set; }
        string retryButtonText { set; }

    }
}
