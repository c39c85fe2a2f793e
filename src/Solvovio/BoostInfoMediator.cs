/*
 * Shows the info popup for uiState.boostInfo.boostType. Title and description keys are built from
 * the type, then view.Refresh selects the icon. Both the close button and the back button dispatch
 * the screen-prefixed "!Close" event through the input gate.
 */
namespace Alsanor.Solvovio
{
    public class BoostInfoMediator : ManagedMediator<IBoostInfoView>
    {
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText($"ui_boost_info_title_{uiState.boostInfo.boostType}");
            view.descriptionText = localizationService.GetText($"boosts_description_{uiState.boostInfo.boostType}");
            view.backButtonText = localizationService.GetText("ui_ingame_boost_info_button");
            view.boostType = uiState.boostInfo.boostType;
            // Refresh must run after boostType is assigned, because the view reads that stored
            // value to pick its icon.
            view.Refresh();
        }

        void OnClose()
        {
            IfAcceptingInput(() =>
            {
                managedViewEvent.Dispatch(_screenId + "!Close");
            });
        }

        protected override void OnBackButtonPressed()
        {
            // The back button reuses the close path.
            IfAcceptingInput(OnClose);
        }
    }
}
