/*
 * Init sets the title, missing and caption texts, objective progress, boost types and whether an
 * event is active. Buy, continue and show-offer come back as events, and offer availability and
 * type are write-only.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;

    public interface IExtraMovesView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onBuyMoves;
        event Action onContinue;
        event Action onShowOffer;

        string buttonBuyMovesText { set; }
        string buttonBuyMovesPriceText { set; }
        string buttonContinueText { set; }
        string descriptionText { set; }
        bool offerAviable { set; }
        string offerType { set; }

        void Init(
            string titleText,
            string missingText,
            string captionText,
            IList<ObjectiveProgress> progress,
            IList<BoostType> boostTypes,
            bool eventActive
        );
    }
}
