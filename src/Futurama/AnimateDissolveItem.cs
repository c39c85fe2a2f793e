/*
 * Queues a dissolve event on the item, creating its event list if absent, adding the item's base
 * delay and keeping default animations running.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	public class AnimateDissolveItem : Command
	{

		[Inject]
		public Entity item{ get; set;}

		public override void Execute ()
		{
			var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

			var dissolveEvent = new ItemEvents.Event() {
				id = ItemEventId.Dissolve,
				keepDefaultAnimationsRunning = true
			};

			dissolveEvent.AddBaseDelay(item);

			events.events.Add(dissolveEvent);

		}
	}
}
