/*
 * Reads an integer amount from a JSON node into an event option that cannot be changed from
 * outside.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class EventOptionsExtraMoves : EventOptions
	{
		public EventOptionsExtraMoves(JSONNode data)
		{
			amount = data.GetInt("amount");
		}

		public int amount
		{
			get;
			private set;
		}
	}
}
