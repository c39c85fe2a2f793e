/*
 * DisplayReward shows collection rewards with flags for a double-rewards event and an extra card.
 * PlayRewardAnimation reports its end through a callback, and locked is a write-only flag.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IClaimRewardsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action onTap;

        string titleText { set; }
        string rewardTitleText { set; }
        string descriptionText { set; }
        
        bool locked { set; }

        void DisplayReward(List<Collection.Reward> rewards, bool doubleRewardsEventActive, bool extraCard);

        void PlayRewardAnimation(Action onAnimationFinished);
    }
}
