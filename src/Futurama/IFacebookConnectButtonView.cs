/*
 * Writes text, active and visible flags in, and reads whether logout is allowed. GetContext
 * returns the button's context, and clicks raise onClick.
 */
using System;
using Alsanor.Strange.Mediators;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public interface IFacebookConnectButtonView : IMediatableView
    {
        event Action onClick;

        string loginButtonText { set; }
        bool   isActive { set; }
        bool   isVisible { set; }
        bool   canLogout { get; }

        FacebookConnectButtonView.Context GetContext();
    }
}
