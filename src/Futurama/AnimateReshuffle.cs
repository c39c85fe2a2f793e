using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The reshuffled gems hide and appear again in their new colours, one shortly after another.
	/// </summary>
	public class AnimateReshuffle : Command
	{
		private const float STEP_DELAY = 0.02f;

		[Inject]
		public List<Entity> items { get; set;}

		public override void Execute()
		{
			for(int i = 0; i < items.Count; i++)
			{
				var events = items[i].EnsureComponent<ItemEvents>(CId.ItemEvents);
				events.events.Add(new ItemEvents.Event() { id = ItemEventId.Hide, delay = i * STEP_DELAY });
				events.events.Add(new ItemEvents.Event() { id = ItemEventId.Appear, delay = i * STEP_DELAY });
			}
		}
	}
}
