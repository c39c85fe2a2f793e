/*
 * Bubble view that turns its notification on or off and raises onMetaMapOpen.
 */
using System;
using strange.extensions.mediation.impl;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    public interface IMetaMapNotificationBubbleView: Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onMetaMapOpen;

        void SetNotification(bool active);
    }
}
