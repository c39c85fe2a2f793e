using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// The card shop: card packs and single-card offers, each with its buy button.
    /// </summary>
    public interface IAddCardsView : IWireableView
    {
        event Action onClose;
        event Action<string> onBuyCardPackClicked;
        event Action<string, int> onBuyCardClicked;

        string titleText { set; }

        void SetCardData(List<AddCardsMediator.CardPack> cardPacks, List<AddCardsMediator.CardOfferData> cardOfferData);
    }
}
