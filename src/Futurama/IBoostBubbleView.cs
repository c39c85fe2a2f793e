/*
 * Shows a bubble while a boost is active, laid out by boost type and by whether selections are
 * required. It raises cancel, accept and info events.
 */
using Alsanor.Strange.Mediators;
using System;

namespace Alsanor.Futurama
{
    public interface IBoostBubbleView : IMediatableView
    {
        event Action cancelBoost;
        event Action acceptBoost;
        event Action showBoostInfo;

        void SetLayout(BoostType type, bool requiresSelections);

        string infoBubbleText { set; }
        string buttonLabelText { set; }

        void SetVisibility(bool visible);
    }
}
