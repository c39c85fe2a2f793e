/*
 * Shows a notification count as text and hides the counter object when the count is zero or less.
 * It does nothing if either inspector reference is unassigned.
 */
namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;
    using TMPro;
    using UnityEngine;

    public class HelpshiftNotificationCounterView : MediatableView, IHelpshiftNotificationCounterView
    {
        #region Inspector Properties

        public TextMeshProUGUI notificationCountLabel;
        public GameObject notificationCounter;

        #endregion

        #region Public Methods

        public void SetNotificationCount(int count)
        {
            if (notificationCountLabel != null && notificationCounter != null)
            {
                notificationCountLabel.text = count.ToString();
                // For example, a count of 3 shows "3" and activates the counter, while 0 writes
                // "0" and hides it.
                notificationCounter.gameObject.SetActive(count>0);
            }
        }
        #endregion
    }
}
