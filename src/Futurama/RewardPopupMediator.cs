/*
 * Shows the reward popup after a successful Facebook login, with the currency reward amount from
 * settings and localized texts. Closing, when input is accepted, advances to the next level with
 * noFade if "FacebookLogin" is anywhere on the UI flow's screen stack. Otherwise it raises a
 * "!Close" event.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
    public class RewardPopupMediator : ManagedMediator<IRewardPopupView>
    {
        [Inject]
        public ISettings settings { get; set; }
        
        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
        
        protected override void WireUp()
        {
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }
        
        /// <summary>
        /// Only the amount comes from settings, converted with ToString; the three texts come from
        /// localization keys.
        /// </summary>
        public override void RefreshView ()
        {
            view.currencyAmountText = settings.facebookLogin.currencyReward.ToString();
            view.titleText = localizationService.GetText ("ui_facebook_login_successful_title");
            view.desciptionText = localizationService.GetText ("ui_facebook_login_successful_description");
            view.buttonText = localizationService.GetText ("ui_facebook_login_successful_button");
        }
        
        private void OnClose()
        {
            // This mediator checks IsAcceptingInput directly instead of passing a callback to
            // IfAcceptingInput; when input is not accepted, nothing happens.
            if (IsAcceptingInput())
            {
                // Contains searches the whole stack, not just its top, so "FacebookLogin" anywhere
                // below this popup selects the level advance.
                if (uiFlow.screenStack.Contains("FacebookLogin"))
                {
                    bool noFade = true;
                    advanceToNextLevel.Dispatch (_screenId, noFade);
                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }
            }
        }
    }
}
