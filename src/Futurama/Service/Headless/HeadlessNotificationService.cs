using System;
using System.Collections.Generic;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Local notifications with no platform to show them: each added notification is kept in the
	/// order it was scheduled, with its title, body and time as given.
	/// </summary>
	public class HeadlessNotificationService : INotificationService
	{
		public HeadlessNotificationService()
		{
			scheduled = new List<Tuple<string, string, DateTime>>();
		}

		/// <summary>
		/// Title, body and time of every scheduled notification.
		/// </summary>
		public List<Tuple<string, string, DateTime>> scheduled { get; private set; }

		public void AddNotification(string title, string body, DateTime time)
		{
			scheduled.Add(Tuple.Create(title, body, time));
		}
	}
}
