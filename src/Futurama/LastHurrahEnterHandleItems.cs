using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The fireworks of the last hurrah, once no move or no gem is left to place: every special
	/// item still on the board goes off, scored with the firework multiplier. The move's phases
	/// set them off and come back to the placing (PostMoveActions4System), which comes back here;
	/// with no special left, the last hurrah goes on to its scoring.
	/// </summary>
	public class LastHurrahEnterHandleItems : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set; }

		[Inject]
		public LastHurrahEnterScoringSignal lastHurrahEnterScoring { get; set; }

		public override void Execute()
		{
			score.SetMultiplier(settings.lastHurrahFireworkScoreMultiplier);

			bool setOff = false;
			foreach (int index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Activatable))
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				// Only the specials go off: they are gone once activated, unlike a cannon.
				if (!item.HasComponent(CId.DissolveAfterActivation))
				{
					continue;
				}
				Activated activated = item.EnsureComponent<Activated>(CId.Activated);
				activated.fromIndex = index;
				activated.color = ColorId.None;
				item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrah });
				setOff = true;
			}

			if (setOff)
			{
				enterHandleItems.Dispatch();
			}
			else
			{
				lastHurrahEnterScoring.Dispatch();
			}
		}
	}
}
