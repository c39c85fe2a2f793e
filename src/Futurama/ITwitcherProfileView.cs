using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One character's Twitcher profile: their names and their twitches, newest first.
    /// </summary>
    public interface ITwitcherProfileView : IWireableView
    {
        event Action onClose;
        event Action onHome;
        event Action onContacts;
        event Action<Rect> onShare;

        string homeText { set; }
        string contactsText { set; }
        string shareButtonText { set; }

        void SetProfile(TwitchViewData profile);
        void SetItems(List<TwitchViewData> data);
    }
}
