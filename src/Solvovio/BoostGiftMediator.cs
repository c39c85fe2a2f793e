/*
 * Fills the boost gift popup from uiState.boostGift.boostConfig. Localization keys are built from
 * the boost type name, and the amount is shown with an "x" suffix. The continue button and the
 * back button both dispatch the screen-prefixed "!Continue" event.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class BoostGiftMediator : ManagedMediator<IBoostGiftView>
    {
        [Inject]
        public IUIState uiState { get; set; }
        
        protected override void OnBackButtonPressed()
        {
            // The back button goes through the input gate, while the view's continue event at
            // WireUp calls OnContinue directly.
            IfAcceptingInput(OnContinue);
        }

        protected override void WireUp()
        {
            view.onContinue += OnContinue;
        }

        protected override void TearDown()
        {
            view.onContinue -= OnContinue;
        }

        public override void RefreshView()
        {
            var type = uiState.boostGift.boostConfig.type;
            var amount = uiState.boostGift.boostConfig.giftAmount;
            
            view.title = localizationService.GetText("boosts_gift_title");
            // The key suffix is the BoostType name, for example "boosts_buy_title_Hailstorm".
            view.subtitle = localizationService.GetText($"boosts_buy_title_{type}");
            view.info = localizationService.GetText($"boosts_description_{type}");
            // A gift amount of 3 is shown as "3x".
            view.amount = $"{amount}x";
            view.buttonText = localizationService.GetText("boosts_gift_button");

            view.type = type;
        }

        void OnContinue()
        {
            managedViewEvent.Dispatch(_screenId + "!Continue");
        }
    }
}
