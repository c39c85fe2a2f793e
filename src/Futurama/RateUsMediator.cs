/*
 * Drives the rate-us prompt, whose three answers all end by advancing to the next level with the
 * noFade flag. Rating stores a version literal, saves the user and then opens the rate URL from
 * settings. Remind-me-later schedules the prompt again a set number of levels ahead. Declining
 * saves nothing and just leaves.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
    public class RateUsMediator : ManagedMediator<IRateUsView>
    {
        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        protected override void WireUp()
        {
            view.onRateUs += OnRateUs;
            view.onDecline += OnDecline;
            view.onRemindMeLater += OnRemindMeLater;
            RefreshView ();
        }

        protected override void TearDown()
        {
            view.onRateUs -= OnRateUs;
            view.onDecline -= OnDecline;
            view.onRemindMeLater -= OnRemindMeLater;
        }

        public override void RefreshView ()
        {
            view.titleText = localizationService.GetText ("ui_rate_us_title");
            view.captionText = localizationService.GetText ("ui_rate_us_caption");
            view.rateUsText = localizationService.GetText ("button_rate_us");
            view.declineText = localizationService.GetText ("button_decline");
            view.remindMeLaterText = localizationService.GetText ("button_remind_me_later");
        }

        /// <summary>
        /// State is saved and the level advance dispatched before the URL is opened. The "1.8.2"
        /// written here is the literal that LikeUsMediator compares against to choose its caption.
        /// </summary>
        void OnRateUs()
        {
            user.showRateUsScreen = true;
            user.ratedVersion = "1.8.2";
            saveUser.Dispatch (true);
            Quit ();
            // The URL is opened only when it differs from string.Empty.
            if (settings.rateUsURL != string.Empty) {
                UnityEngine.Application.OpenURL (settings.rateUsURL);
            }
        }

        /// <summary>
        /// Nothing is saved on decline, so every user field keeps its previous value.
        /// </summary>
        void OnDecline ()
        {
            Quit ();
        }

		/// <summary>
		/// Every answer ends here, dispatching this screen's id with noFade set to true.
		/// </summary>
		void Quit()
        {
            bool noFade = true;
            advanceToNextLevel.Dispatch (_screenId, noFade);
        }

        /// <summary>
        /// Schedules the next prompt relative to the current level; for example, global level 12
        /// with a reminder of 5 levels stores 17. The flag stays true and the user is saved before
        /// leaving.
        /// </summary>
        void OnRemindMeLater ()
        {
            user.askToRateUsAfterLevel = levelDataProvider.currentGlobalLevelIndex + settings.rateUsReminderAfterNumberOfLevels;
            user.showRateUsScreen = true;
            saveUser.Dispatch (true);
            Quit ();
        }
    }
}
