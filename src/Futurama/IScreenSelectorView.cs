/*
 * Declares a debug-style selector view that is fed lists of screens, languages and levels, and
 * raises an event when one is picked.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IScreenSelectorView : IWireableView
    {
        event Action<string> onScreenSelected;
        event Action<string> onLanguageSelected;
        event Action onShowLevelSelection;
        event Action<WorldLevelPair> onLevelSelected;

        void UpdateScreenList(List<string> screenIds);
        void UpdateLanguageList(List<string> languageList);

        /// <summary>
        /// Each key is a world-level pair, the same type that onLevelSelected reports back when a
        /// button is chosen.
        /// </summary>
        void ShowLevelButtonList(Dictionary<WorldLevelPair, string> levelButtonData);

        void ShowLanguageSelection(bool show);
    }
}
