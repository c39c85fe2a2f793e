/*
 * Purchase-in-progress view whose only input is an info text.
 */
using Alsanor.Futurama.UI;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IPurchaseInProgressView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        string infoText { set; }
    }
}
