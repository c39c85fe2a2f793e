/*
 * Shows the boost newly unlocked at the current world and level, with texts keyed by its type. On
 * continue it runs a one-shot callback from uiState if one is set; otherwise it starts the current
 * level. Both paths go through the input gate.
 */
using Alsanor.ThreadSafe.Collections;

namespace Alsanor.Solvovio
{
    public class BoostUnlockedMediator : ManagedMediator<IBoostUnlockedView>
    {
        [Inject]
        public StartCurrentLevelSignal startCurrentLevel { get; set; }
        
        [Inject]
        public IBoostsConfig boostsConfig { get; set; }
        
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }
        
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onContinue += OnContinue;
            // The view is filled immediately on wire-up as well as on later refreshes.
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onContinue -= OnContinue;
        }

        public override void RefreshView()
        {
            var boost = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex,
                levelDataProvider.currentLevelIndex);
            // When no boost unlocks at this level, the view keeps whatever it showed before.
            if (boost != null)
            {
                var type = boost.type;
                view.title = localizationService.GetText("boosts_unlocked_title");
                view.subtitle = localizationService.GetText($"boosts_buy_title_{type}");
                view.info = localizationService.GetText($"boosts_unlocked_description_{type}");
                view.buttonText = localizationService.GetText($"boosts_unlocked_button");

                view.type = type;                
            }
        }
        
        void OnContinue()
        {
            IfAcceptingInput(() =>
            {
                // The stored callback is cleared after use, so the next continue without a new
                // callback starts the level instead.
                if (uiState.boostUnlocked.onContinue != null)
                {
                    uiState.boostUnlocked.onContinue();
                    uiState.boostUnlocked.onContinue = null;
                }
                else
                {
                    startCurrentLevel.Dispatch();
                }
            });
        }
    }
}
