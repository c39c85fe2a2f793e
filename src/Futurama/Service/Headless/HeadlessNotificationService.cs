using System;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Local notifications with no platform to show them: an added notification is only logged
	/// with its title, body and time.
	/// </summary>
	public class HeadlessNotificationService : INotificationService
	{
		public void AddNotification(string title, string body, DateTime time)
		{
			Log.Info("NOTIFICATION : " + title + " | " + body + " | " + time.ToString("yyyy-MM-dd HH:mm:ss"));
		}
	}
}
