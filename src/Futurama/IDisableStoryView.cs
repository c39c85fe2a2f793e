/*
 * Offers enable and disable story buttons with pushed-in texts. EnableButtonsAfter lets the
 * buttons be used only after the given delay.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IDisableStoryView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onEnableStory;
        event Action onDisableStory;

        string titleText { set; }
        string captionText { set; }
        string enableStoryButtonText { set; }
        string disableStoryButtonText { set; }

        void EnableButtonsAfter(float delay);
    }
}
