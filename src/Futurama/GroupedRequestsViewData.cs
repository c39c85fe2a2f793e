/*
 * Holds one inbox row: a message type, its localized description and button text, and up to
 * AMOUNT_REQUESTS_IN_GROUP requests grouped under that type.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class GroupedRequestsViewData
	{
		/// <summary>
		/// Cap on requests per row; InboxMediator starts a new group of the same type once a group
		/// reaches this count.
		/// </summary>
		public const int AMOUNT_REQUESTS_IN_GROUP = 5;

		public GroupedRequestsViewData ()
		{
			// Starts with an empty list so builders can add requests without a null check.
			requests = new List<Request> ();
		}

		public string type { get; set; }

		public string description { get; set; }

		public string buttonLabel { get; set; }
		public List<Request> requests { get; set; }

		public class Request
		{
			public string id { get; set; }

			public string name { get; set; }

			public string userPictureId { get; set; }
		}
	}
}
