/*
 * Boost info view taking a title and an array of ViewData, closed through onClose.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IPreGameBoostInfoView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        string titleText { set; }
        PreGameBoostInfoMediator.ViewData[] viewData { set; }
    }
}
