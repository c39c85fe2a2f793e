/*
 * Defines the lives popup. The mediator writes texts, life counts, a refill amount and a price
 * through set-only properties and switches the ask-friends, buy and watch-video containers on or
 * off. The view reports close, buy, ask-friends and watch-video through events.
 */
namespace Alsanor.Futurama
{
    using System;

    public interface IAddLivesView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action<int> onBuyLives;
        event Action onAskFriends;
        event Action onWatchVideo;

        string titleText { set; }
        string askFriendsText { set; }
        string nextLifeInText { set; }
        string nextLifeTimeText { set; }
        string refillLivesText { set; }
        string watchVideoText { set; }

        string livesFullText { set; }

        bool nextLifeVisibility { set; }
        int  currentLivesAmount { set; }
        int  refillLivesAmount { set; }
        int  refillPrice { set; }

        void SetAskFriendsContainerActive(bool active);
        void SetBuyLivesContainerActive(bool active);
        void SetWatchVideoContainerActive(bool active);
        /// <summary>
        /// This is separate from SetWatchVideoContainerActive, so the video button can stay shown
        /// while it cannot be pressed.
        /// </summary>
        void SetWatchVideoButtonInteractable(bool interactable);
    }
}
