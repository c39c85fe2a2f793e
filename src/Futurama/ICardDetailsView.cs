/*
 * Fills card slots by index from card view data and animates a swap in a given direction. It
 * raises close, add-cards and left and right navigation events.
 */
using System;

namespace Alsanor.Futurama
{
    public interface ICardDetailsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action onAddCards;
        event Action onGoLeft;
        event Action onGoRight;

        string titleText { set; }
        string buttonLabelText { set; }

        void SetupCard(int index, CardView.ViewData viewData);
        void AnimateSwap(int direction);
    }
}
