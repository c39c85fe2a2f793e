using System;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Local notifications with no platform to show them: an added notification goes nowhere.
	/// </summary>
	public class HeadlessNotificationService : INotificationService
	{
		public void AddNotification(string title, string body, DateTime time)
		{
		}
	}
}
