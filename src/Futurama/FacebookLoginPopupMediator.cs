/*
 * Mediates the Facebook login popup. On wire-up it finishes the loading screen, schedules the next
 * prompt a number of levels ahead, increments the show counter and saves the user. RefreshView
 * fills the texts from localization and the reward amount from settings. Closing advances to the
 * next level, and HideFacebookPopupSignal hides the managed view.
 */
using Alsanor.Futurama.Services.UI;
using TMPro;
using UnityEngine;
using Alsanor.Futurama.Services.Loading;
using Alsanor.Futurama.Services.Metagame.Levels;
using Alsanor.Futurama.Signals.UI;
using Alsanor.Futurama.Signals.User;

namespace Alsanor.Futurama
{
    public class FacebookLoginPopupMediator : ManagedMediator<IFacebookLoginPopupView>
    {
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public HideFacebookPopupSignal hideFacebookPopup { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            hideFacebookPopup.AddListener(OnHide);
            loadingScreenService.FinishLoading();
            // Example: at global level 12 with a repeatLevelInterval of 5, the popup is due again
            // after level 17.
            user.askToFacebookLoginAfterLevel = levelDataProvider.currentGlobalLevelIndex + settings.facebookLogin.repeatLevelInterval;
            user.showedFacebookLoginPopupAmount++;
            // The user is saved right after both counters change, so the schedule persists.
            saveUser.Dispatch(true);
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            hideFacebookPopup.RemoveListener(OnHide);
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_facebook_popup_title");
            view.desciptionText = localizationService.GetText("ui_facebook_popup_description");
            view.infoText = localizationService.GetText("ui_facebook_popup_info");
            // Both "free" labels use the same localization key.
            view.currencyFreeText = localizationService.GetText("ui_facebook_popup_free_label");
            view.shipFreeText = localizationService.GetText("ui_facebook_popup_free_label");
            view.currencyAmountText = settings.facebookLogin.currencyReward.ToString();
        }


        void OnHide()
        {
            // Hides the popup and passes an empty completion callback.
            _managedView.Hide(() => { });
        }

        void OnClose()
        {
            // A close while the popup is not accepting input is ignored, so no level advance is
            // dispatched.
            if (IsAcceptingInput())
            {
                advanceToNextLevel.Dispatch(_screenId, true);
            }
        }
    }
}
