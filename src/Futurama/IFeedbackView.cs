/*
 * View contract for feedback: the mediating side writes title, caption and continue texts through
 * set-only properties and listens for onContinue or onQuit.
 */
using System;
using UnityEngine.UI;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IFeedbackView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onContinue;
        event Action onQuit;

       string titleText { set; }
       string captionText { set; }
       string continueText { set; }
    }
}
