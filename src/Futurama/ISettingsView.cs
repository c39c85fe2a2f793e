/*
 * Declares the settings screen view. The mediator writes labels and the language list through
 * setters and listens for the help, language and achievements events. Each Refresh...Option method
 * passes the current on/off state, three labels and a handler, so that toggle reports changes
 * through the callback it was given rather than through an event.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ISettingsView : IMediatableView
	{
		event Action onHelp;
		event Action<string> onLanguageSelected;
		event Action onShowAchievements;

		/// <summary>
		/// All text members are write-only, so the view is never a source for these values.
		/// </summary>
		string titleText { set; }
		string subTitleText { set; }
		string selectLanguageText { set; }
		List<string> supportedLanguages { set; }
		string currentLanguage { set; }

		string helpLabelText { set; }

        string achievementsText { set; }

		/// <summary>
		/// The sound option names its state hasSound, but otherwise it follows the same pattern as
		/// the other toggles.
		/// </summary>
		void RefreshSoundOption( bool hasSound, string soundOption, string leftOption, string rightOption, Action<bool> handler );
		void RefreshMusicOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshDownloadOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshLowPowerOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshFullLivesOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshRemindersOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshNewLevelsOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshTwitcherOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );
		void RefreshEnableStoryOption( bool isOn, string optionText, string leftText, string rightText, Action<bool> handler );

		void RefreshUserID(string user_id);
		void RefreshAppVersion( string version);
	}
}
