/*
 * Defines the currency purchase popup. A mediator sets localized texts and the package list
 * through write-only members and toggles the retry button. It listens for the close, buy and retry
 * events.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    
    public interface IAddCurrencyView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action<int> onBuyClick;
        event Action onRetry;

        string titleText { set; }
        string captionText { set; }
        string retryText { set; }
        string freeText { set; }
        string popularText { set; }

        void ShowRetryButton(bool visible);
        void CleanUp();
        void SetPackages(List<AddCurrencyMediator.PackageData> packages);
    }
}
