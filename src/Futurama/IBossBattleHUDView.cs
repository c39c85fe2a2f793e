/*
 * Redraws the boss battle HUD from a BossBattleProgress, optionally animated, and returns a float.
 * It also plays health fill-up, combo and win effects, and comboAnimationActive reports whether a
 * combo animation is running.
 */
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IBossBattleHUDView : IMediatableView
    {
        float Refresh(BossBattleProgress progress, bool animated);
        void SetPauseButtonActive(bool active);
        void AnimateHealthFillup();
        void TriggerComboEffect(PlayerTypeId currentPlayerId); 
        void OnGameWon();
        bool comboAnimationActive { get; }
    }
}
