/*
 * Presents the settings screen. Text properties write straight into labels, each option row
 * forwards to its OptionButtonView, and button callbacks raise events for the mediator. The
 * language picker is a prefab built on the first press and destroyed on the next press or on a
 * choice; _selectorView being non-null marks it as open. The picker shows full language names, and
 * the chosen index maps back to the key in supportedLanguages. Only the low-power row wraps its
 * handler, to change the frame rate too.
 */
using BuildConstants;

namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using System;
    using Alsanor.Strange.Mediators;
    using TMPro;

    public class SettingsView : MediatableView, ISettingsView
    {
        #region Fields

        /// <summary>
        /// Events start with empty handlers, so raising them needs no null check even before the
        /// mediator subscribes.
        /// </summary>
        public event Action onHelp = () => { };
        public event Action<string> onLanguageSelected = a => { };
        public event Action onShowAchievements = () => { };

        // Inspector properties
        public TextMeshProUGUI    titleLabel;
        public TextMeshProUGUI    subTitleLabel;
        public TextMeshProUGUI    userIDLabel;
        public TextMeshProUGUI    versionLabel;
        public TextMeshProUGUI    selectLanguageLabel;
        public TextMeshProUGUI    helpButtonLabel;
        public TextMeshProUGUI    achievementsButtonLabel;

        public OptionButtonView   soundOption;
        public OptionButtonView   musicOption;
        public OptionButtonView   downloadOption;
        public OptionButtonView   lowPowerOption;
        public OptionButtonView   fullLivesOption;
        public OptionButtonView   remindersOption;
        public OptionButtonView   newLevelsOption;
        public OptionButtonView   twitcherNotificationOption;
        public OptionButtonView   enableStoryOption;

        public GameObject         languageSelectionContainer;
        public GameObject         developerMenu;
        public GameObject         languageSelectionButton;
        public GameObject         achievementsButton;

        /// <summary>
        /// Holds the open language picker, or null when it is closed.
        /// </summary>
        private UISelectorView _selectorView;
        #endregion

        #region Public Properties

        public string titleText 
        {
            set { titleLabel.text = value; }
        }

        public string subTitleText 
        {
            set { subTitleLabel.text = value; }
        }

        public string selectLanguageText 
        {
            set { selectLanguageLabel.text = value; }
        }

        /// <summary>
        /// Both are write-only from outside. supportedLanguages must be set before OnSelectLanguage
        /// runs, since it is copied and searched there.
        /// </summary>
        public List<string> supportedLanguages { private get; set; }

        public string currentLanguage { private get; set; }

        public string helpLabelText
        {
            set { helpButtonLabel.text = value; }
        }

        public string achievementsText
        {
            set { achievementsButtonLabel.text = value; }
        }

        #endregion

        #region Life-cycle
        /// <summary>
        /// Hides the developer menu and shows the achievements button. The language button appears
        /// only when more than one language is supported.
        /// </summary>
        protected override void Awake()
        {
            this.developerMenu.SetActive(false);
            this.achievementsButton.SetActive(true);
            this.languageSelectionButton.SetActive(LocalizationConstant.SUPPORTED_LANGUAGES.Count > 1);
        }
        #endregion

        #region Public Methods

        public void RefreshSoundOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.soundOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshMusicOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.musicOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshDownloadOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.downloadOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshLowPowerOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            // On a switch, the wrapper sets the target frame rate to 30 when on and 60 when off,
            // then calls the handler if there is one. Refresh does not change the frame rate, and
            // the wrapper is passed even when handler is null.
            lowPowerOption.Refresh(isOn, optionText, leftText, rightText, (isSet) =>
            {
                Application.targetFrameRate = isSet ? 30 : 60;
                handler?.Invoke(isSet);
            });
        }

        public void RefreshFullLivesOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.fullLivesOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshRemindersOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.remindersOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshNewLevelsOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            this.newLevelsOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshTwitcherOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            twitcherNotificationOption.Refresh(isOn, optionText, leftText, rightText, handler);  
        }

        public void RefreshEnableStoryOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
        {
            enableStoryOption.Refresh(isOn, optionText, leftText, rightText, handler);
        }

        public void RefreshUserID(string user_id)
        {
            userIDLabel.text = user_id;
        }

        public void RefreshAppVersion(string version)
        {
            versionLabel.text = version;
        }

        public void OnHelp()
        {
            onHelp();
        }

        /// <summary>
        /// Works as a toggle: the first press builds the picker, and the second destroys it.
        /// </summary>
        public void OnSelectLanguage()
        {
            if (_selectorView == null)
            {
                var prefab = Resources.Load<GameObject>("Prefabs/UI/Sidebar/LanguageSelector");
                var go = Instantiate(prefab);
                // Passing false keeps the prefab's local transform when reparenting, and the next
                // line centres it in the container.
                go.transform.SetParent(languageSelectionContainer.transform, false);
                go.transform.localPosition = Vector3.zero;
                _selectorView = go.GetComponent<UISelectorView>();
                // Works on a copy, so the full names shown never overwrite the keys that
                // OnLanguageSelected needs to map an index back.
                var localizedLanguages = new List<string>(supportedLanguages);
                for (int i = 0, iMax = localizedLanguages.Count; i < iMax; ++i)
                {
                    // Each key is swapped in place for its full name, so positions match
                    // supportedLanguages one for one.
                    localizedLanguages[i] = LocalizationConstant.KeyToFullName(localizedLanguages[i]);
                }
                _selectorView.title = selectLanguageLabel.text;
                // The last argument is the current language's index, or -1 if it is not in the
                // list.
                _selectorView.Init(localizedLanguages, OnLanguageSelected, GetCurrentlySelectedLanguage());
            }
            else
            {
                Destroy(_selectorView.gameObject);
                _selectorView = null;
            }
        }

        /// <summary>
        /// Linear search by key. For example, with list ["x","y"] and current "y" it returns 1, and
        /// with current "z" it returns -1.
        /// </summary>
        private int GetCurrentlySelectedLanguage()
        {
            int languageSelection = -1;
            for (int i = 0, iMax = supportedLanguages.Count; i < iMax; ++i)
            {
                if (supportedLanguages[i] == currentLanguage)
                {
                    languageSelection = i;
                    break;
                }
            }
            return languageSelection;
        }

        /// <summary>
        /// Acts only while the picker is open. It closes the picker first, and picking the current
        /// language closes it without raising the event.
        /// </summary>
        public void OnLanguageSelected(int id)
        {
            if (_selectorView != null)
            {
                Destroy(_selectorView.gameObject);
                _selectorView = null;
                var newLanguage = supportedLanguages[id];

                if (currentLanguage != newLanguage)
                {
                    onLanguageSelected(newLanguage);
                }
            }
        }

        public void OnShowAchievememts()
        {
            onShowAchievements();
        }

        public void OnDeveloperMenu()
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Clears the picker reference before base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            _selectorView = null;
            base.OnDestroy();
        }

        #endregion
    }
}
