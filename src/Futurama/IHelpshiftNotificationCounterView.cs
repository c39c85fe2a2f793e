/*
 * Mediated view that takes a notification count through SetNotificationCount.
 */
using UnityEngine;
using Alsanor.UnityFramework;

namespace Alsanor.Futurama
{
    public interface IHelpshiftNotificationCounterView : Alsanor.Strange.Mediators.IMediatableView
    {
        void SetNotificationCount(int count);
    }
}
