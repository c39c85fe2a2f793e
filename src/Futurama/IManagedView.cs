/*
 * Orientated view that can be shown, or hidden with a callback, under an injected transition
 * state.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IManagedView : IOrientatedView
    {
        IUITransitionState uiTransitionState { set; }
        void Show();
        void Hide(Action callback);
    }
}
