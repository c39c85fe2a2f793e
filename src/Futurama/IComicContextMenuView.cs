/*
 * Shows resume, share, replay and quit buttons, each with pushed-in text and its own event.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IComicContextMenuView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onResume;
        event Action onShare;
        event Action onReplay;
        event Action onQuit;

        string resumeText { set; }
        string shareText { set; }
        string replayText { set; }
        string quitText { set; }
    }
}
