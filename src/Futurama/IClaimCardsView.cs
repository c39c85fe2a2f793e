/*
 * Runs card claiming. Init takes the card count, the purchased pack and a completion callback.
 * DisplayCard and ClaimCard show each card with its collection data and a claim state. Tap, close
 * and reward collection come back as events, the last one with a string.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IClaimCardsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onTap;
        event Action onClose;
        event Action<string> onCollectReward;

        string claimTitleText { set; }
        string collectionsTitleText { set; }

        void Init(int amountCards, CardPack purchasedPack, Action onInitComplete);
        void DisplayCard(CardView.ViewData viewData, CollectionViewData collectionData, ClaimCardsView.ClaimState state, bool animate);
        void ClaimCard(CardView.ViewData viewData, CollectionViewData collectionData, int cardTargetIndex, ClaimCardsView.ClaimState state);
    }
}
