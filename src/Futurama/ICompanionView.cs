/*
 * Shows charge progress, a text bubble with an optional close button, state with an optional
 * finger hint, score effects and indexed celebration animations. It instantiates a character with
 * a skin, and activate and cancel come back as events.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ICompanionView : IWireableView, IMediatableView
    {
        event Action activateCompanion;
        event Action cancelCompanion;
        
        int celebrationAnimationsCount { get; }

        void ShowProgress(float progress);
        void HideButton();
        void ShowBubble(bool vis, string text, bool isCloseVisible);
        void UpdateState(CompanionState state, bool showFinger);
        void Show();
        void Hide();
        void ShowCompanionScoreEffect(int score);
        void PlayCelebrationAnimation(int index);
        /// <summary>
        /// Takes whether the view is used in a boss battle.
        /// </summary>
        void Init(bool isBossBattle);
        void InstatiateCharacter(CharacterId characterId, string characterSkin);
        void SetEventActive(bool active);
        void DisableCompanionButton();
    }
}
