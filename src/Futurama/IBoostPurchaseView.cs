/*
 * Lists boost packages from BoostConfig.Package entries with a shared button text. onPurchase
 * reports an int, and onClose closes the popup.
 */
using System;

namespace Alsanor.Futurama
{
    using strange.extensions.signal.impl;
	
    public interface IBoostPurchaseView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action<int> onPurchase;

        string titleText { set; }
        string captionText { set; }
        BoostType type { set; }
        void SetPackages(BoostConfig.Package[] packages, string buttonText, BoostType type);
    }
}
