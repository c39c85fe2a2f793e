/*
 * SetButtonState sets up the buttons for a ContentMissingPrompt state. Each button's text is
 * pushed in, and offlineButtonBusy marks the offline button as busy. Download, mobile download,
 * update app, offline and close come back as events.
 */
using System;

namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Strange.Mediators;
    
    public interface IContentMissingView : IWireableView, IMediatableView
    {
        event Action onDownload;
        event Action onClose;
        event Action onDownloadMobile;
        event Action onUpdateApp;
        event Action onOffline;

        string titleText { set; }
        string infoText { set; }
        string statusText { set; }
        string downloadButtonText { set; }
        string remindMeButtonText { set; }
        string alwaysButtonText { set; }
        string wifiOnlyButtonText { set; }
        string updateAppButtonText { set; }
        string offlineButtonText { set; }
        string yesButtonText { set; }
        bool offlineButtonBusy { set; }

        void SetButtonState(ShouldShowContentMissing.ContentMissingPrompt _state);
    }
}
