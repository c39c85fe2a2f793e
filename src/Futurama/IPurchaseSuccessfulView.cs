/*
 * Successful purchase view taking title, info and continue texts and raising onClose.
 */
using Alsanor.Futurama.UI;
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IPurchaseSuccessfulView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        string titleText { set; }
        string infoText { set; }
        string continueButtonText { set; }
    }
}
