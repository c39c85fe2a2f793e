/*
 * Support service contract: Init takes the user, the count-updated signal is injected through a
 * set-only property, and further calls show the FAQ or feedback and set the language.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IHelpshiftService
    {
        HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdatedSignal { set; }
        int notificationCount { get; }
        bool receivedNotification { get; set; }
        void Init(IUser user);
        void ShowFAQ();
        void ShowFeedback();
        void SetLanguage(string langCode);
    }
}
