/*
 * Fills collection rows from view data and takes the number of cards to claim plus title texts.
 * The scroll position can be read, set, computed for a row, or applied on the next frame. Close,
 * add-cards, claim, reward and card-press actions come back as events.
 */
using System;
using System.Collections.Generic;

#pragma warning disable RECS0018
namespace Alsanor.Futurama
{
    public interface ICollectionsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action onAddCards;
        event Action onClaimCards;
        event Action<string> onCollectingReward;
        event Action<string> onCardPressed;

        int amountCardsToClaim { set; }

        string titleText { set; }
        string getMoreCardsText { set; }
        string newCardsText { set; }

        float scrollPosition { get; set; }

        void SetCollections(List<CollectionViewData> collections);

        void OnClose();

        void OnCollectingReward(string id);

        float GetScrollPosition(int row, bool includeOffset = true);
        void SetScrollPositionNextFrame(float scrollPos);
    }
}
