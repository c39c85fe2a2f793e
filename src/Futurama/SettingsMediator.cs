/*
 * Drives the settings screen. On register it hooks the view's help, language and achievements
 * events, fills in localized texts, the user ID and a version line, and binds each option row to a
 * handler. Each handler writes the new value into the user model and saves the model's local
 * export to disk. Option rows get handlers only once; later refreshes pass null, so labels and
 * states update without adding listeners through OptionButtonView. A language change also updates
 * Helpshift and dispatches a signal before the screen is redrawn.
 */
namespace Alsanor.Futurama
{
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using Alsanor.Strange.Mediators;

    public class SettingsMediator : Mediator<ISettingsView>
    {
        public SettingsMediator()
        {
        }

        #region Injection

        [Inject] public IUser user { get; set; }

        [Inject] public IUserDataService userData { get; set; }

        [Inject] public IHelpshiftService helpshift { get; set; }

        [Inject] public IGeneral general { get; set; }

        [Inject] public ILocalizationService localizationService { get; set; }

        [Inject] public IAudioService audioService { get; set; }

        [Inject] public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject] public IAssetService assetService { get; set; }

        [Inject] public LanguageChangedSignal languageChanged { get; set; }

        [Inject] public ISocialIdentityService socialIdentityService { get; set; }

        #endregion

        #region Life-cycle

        public override void OnRegister()
        {
            base.OnRegister();

            view.onHelp += OnHelp;
            view.onLanguageSelected += OnLanguageSelected;
            view.onShowAchievements += OnShowAchievements;

            // RefreshView has already refreshed the options with null handlers; this call attaches
            // the mediator's handlers to the rows.
            RefreshView();
            RefreshOptions(true);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onHelp -= OnHelp;
            view.onLanguageSelected -= OnLanguageSelected;
            view.onShowAchievements -= OnShowAchievements;
        }

        #endregion

        #region View Observers

        public void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_settings_title");
			view.subTitleText = localizationService.GetText("ui_settings_subtitle");
			view.selectLanguageText = localizationService.GetText("ui_settings_select_language");
            // Copies the supported language list, so the view gets its own List rather than the
            // shared constant.
            view.supportedLanguages = new System.Collections.Generic.List<string>(LocalizationConstant.SUPPORTED_LANGUAGES);
            view.helpLabelText = localizationService.GetText("ui_settings_help");
            view.achievementsText = localizationService.GetText("ui_settings_achievements");

            // The view looks this key up in supportedLanguages to preselect a picker entry, so it
            // must use the same key format as that list.
            view.currentLanguage = localizationService.currentLanguage;

            // The user ID is read from the authentication context each time the view refreshes,
            // including after a language change.
            view.RefreshUserID(string.Format("User ID: {0}", Alsanor.Services.SBS.Authentication.GetUserContext().user_id));
            // Builds two lines: "1.8.2 / I <bundle id>", then "V <version> / B <build> /
            // <environment type> / C <config version> / OS <os version>".
            string versionText = string.Format("{0} / I {1}\n", "1.8.2", Alsanor.DeviceInfo.Bundle.identifier);
            versionText += string.Format("V {0}", Alsanor.DeviceInfo.Bundle.version);
            versionText += string.Format(" / B {0}", Alsanor.DeviceInfo.Bundle.build);
            versionText += string.Format(" / {0}", BuildEnvironmentService.type);
            versionText += string.Format(" / C {0}", this.general.configVersion);
            versionText += string.Format(" / OS {0}", Alsanor.Tracking.Parameters.OperatingSystem.version);
            view.RefreshAppVersion(versionText);
            // Redraws option texts, such as after a language change, without adding listeners;
            // null handlers leave OptionButtonView's event untouched for those rows.
            RefreshOptions(false);
        }

        private void RefreshOptions(bool withHandlers)
        {
            // leftText and rightText serve as the two side labels on all nine rows.
            string leftText = this.localizationService.GetText("ui_settings_left_option");
            string rightText = this.localizationService.GetText("ui_settings_right_option");
            string soundText = this.localizationService.GetText("ui_settings_sound_option");
            string musicText = this.localizationService.GetText("ui_settings_music_option");
            string downloadText = this.localizationService.GetText("ui_settings_download_option");
            string lowPowerText = this.localizationService.GetText("ui_settings_low_power_option");
            string livesFullText = this.localizationService.GetText("ui_settings_livesfull_option");
            string remindersText = this.localizationService.GetText("ui_settings_reminders_option");
            string newLevelsText = this.localizationService.GetText("ui_settings_newlevels_option");
            string twitcherText = this.localizationService.GetText("ui_settings_twitcher_option");
            string enableStoryText = this.localizationService.GetText("ui_settings_show_story");

            // The cast gives the conditional a delegate type, because a method group and null have
            // no common type on their own.
            view.RefreshSoundOption(this.user.hasSound, soundText, leftText, rightText, withHandlers ? OnSound : (System.Action<bool>)null);
            view.RefreshMusicOption(this.user.hasMusic, musicText, leftText, rightText, withHandlers ? OnMusic : (System.Action<bool>)null);
            view.RefreshDownloadOption(this.user.hasDownloadWIFIOnly, downloadText, leftText, rightText, withHandlers ? OnDownload : (System.Action<bool>)null);
            view.RefreshLowPowerOption(this.user.hasLowPowerMode, lowPowerText, leftText, rightText, withHandlers ? OnLowPowerOption : (System.Action<bool>)null);
            view.RefreshFullLivesOption(this.user.hasFullLivesNotification, livesFullText, leftText, rightText, withHandlers ? OnFullLives : (System.Action<bool>)null);
            view.RefreshRemindersOption(this.user.hasReminderNotifications, remindersText, leftText, rightText, withHandlers ? OnReminders : (System.Action<bool>)null);
            view.RefreshNewLevelsOption(this.user.hasNewLevelsAvailableNotification, newLevelsText, leftText, rightText, withHandlers ? OnNewLevelsAvailable : (System.Action<bool>)null);
            view.RefreshTwitcherOption(this.user.hasTwitcherNotifications, twitcherText, leftText, rightText, withHandlers ? OnTwitcherNotifications : (System.Action<bool>)null);
            view.RefreshEnableStoryOption(this.user.hasStoryEnabled, enableStoryText, leftText, rightText, withHandlers ? OnEnableStory : (System.Action<bool>)null);
        }

        #endregion

        #region Event Listeners

        /// <summary>
        /// Order matters: the user model, localization and Helpshift switch first, then the signal
        /// fires and the user is saved, and RefreshView runs last so it reads texts in the new
        /// language.
        /// </summary>
        private void OnLanguageSelected(string languageString)
        {
            this.user.language = languageString;
            localizationService.SetLanguage(languageString, true);
            helpshift.SetLanguage(languageString);
            this.languageChanged.Dispatch();
            SaveLocal();
            RefreshView();
        }

        private void OnHelp()
        {
            Log.Warning("HELP WAS ACCESSED (This is used to post breadcrumbs to error analytics)");
            helpshift.ShowFAQ();
        }

        /// <summary>
        /// Each option handler sets the user flag before SaveLocal, so the export written to disk
        /// already holds the new value.
        /// </summary>
        private void OnSound(bool isOn)
        {
            this.user.hasSound = isOn;
            // The audio service takes both flags together, so the unchanged music flag is passed
            // along with the new sound flag.
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);
            SaveLocal();
            // The button sound plays after the new preference has been handed to the audio
            // service.
            this.audioService.Play(AudioId.NeutralButton);
        }

        private void OnMusic(bool isOn)
        {
            this.user.hasMusic = isOn;
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);
            SaveLocal();
        }

        private void OnDownload(bool isOn)
        {
            this.user.hasDownloadWIFIOnly = isOn;
            // The asset service gets the flag directly as well, so the download setting applies
            // without reloading the user.
            this.assetService.downloadOnWIFIOnly = isOn;
            SaveLocal();
        }

        /// <summary>
        /// Only stored here; the frame-rate change for this option happens in the view's wrapper
        /// around this handler.
        /// </summary>
        private void OnLowPowerOption(bool isOn)
        {
            this.user.hasLowPowerMode = isOn;
            SaveLocal();
        }

        private void OnReminders(bool isOn)
        {
            this.user.hasReminderNotifications = isOn;
            SaveLocal();
        }

        private void OnFullLives(bool isOn)
        {
            this.user.hasFullLivesNotification = isOn;
            SaveLocal();
        }

        private void OnNewLevelsAvailable(bool isOn)
        {
            this.user.hasNewLevelsAvailableNotification = isOn;
            SaveLocal();
        }
        private void OnTwitcherNotifications(bool isOn)
        {
            this.user.hasTwitcherNotifications = isOn;
            SaveLocal();
        }

        private void OnEnableStory(bool isOn)
        {
            this.user.hasStoryEnabled = isOn;
            SaveLocal();
        }

        /// <summary>
        /// Writes the user's local export through the data service; every option and language
        /// handler ends with this call.
        /// </summary>
        private void SaveLocal()
        {
            this.userData.WriteToDisk(this.user.ExportLocal());
        }

        /// <summary>
        /// When logged in, it opens Unity's social achievements UI. Otherwise it asks the identity
        /// service to revalidate and shows nothing here.
        /// </summary>
        private void OnShowAchievements()
        {
            if (socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                socialIdentityService.ForceValidateIdentities();
            }
        }
        #endregion
    }
}
