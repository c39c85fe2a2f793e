/*
 * Adds a notification with a title, a body and a DateTime.
 */
using System;

namespace Alsanor.Futurama
{
    public interface INotificationService
    {
        void AddNotification(string title, string body, DateTime time);
    }
}
