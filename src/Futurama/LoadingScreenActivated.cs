/*
 * Refreshes events and then offers whenever the loading screen becomes active.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe.Attributes;
using Zenject;

namespace Alsanor.Futurama
{
	public class LoadingScreenActivated : Command
	{
		[Inject]
		public UpdateEventsSignal updateEvents { get; set; }
		[Inject]
		public UpdateOffersSignal updateOffers { get; set; }

		public override void Execute()
		{
			updateEvents.Dispatch();
			updateOffers.Dispatch();
		}
	}
}
