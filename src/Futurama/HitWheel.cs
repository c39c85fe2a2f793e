using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A combo next to a wheel lights the wheel's light of the combo's colour, if the wheel has
	/// one and it is not lit yet. Once all its lights are lit, the wheel is triggered: it is taken
	/// off the board and scored, and spins away.
	/// </summary>
	public class HitWheel : Command
	{
		[Inject]
		public HitWheelData data { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		public override void Execute()
		{
			var item = data.item;
			var wheel = item.GetComponent<Wheel>(CId.Wheel);
			var colors = new List<ColorId>(Wheel.colorSets[wheel.colorCount]);
			if(!colors.Contains(data.color) || wheel.activatedColors.Contains(data.color))
			{
				return;
			}

			wheel.activatedColors.Add(data.color);
			var activateEvent = new ItemEvents.Event() { id = ItemEventId.ActivateColor };
			activateEvent.options["color"] = (int)data.color;
			AddEvent(item, activateEvent);

			if(wheel.activatedColors.Count < colors.Count)
			{
				return;
			}

			AddEvent(item, new ItemEvents.Event() { id = ItemEventId.Triggered });
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
			{
				removeView = true,
				spawnItem = false
			});
		}

		private static void AddEvent(Entity item, ItemEvents.Event itemEvent)
		{
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(itemEvent);
		}
	}
}
