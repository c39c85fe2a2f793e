using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One step of the last hurrah after a win. The first step switches the round to LastHurrah
	/// and scores from then on with the placing multiplier. Each step turns a random normal gem
	/// into a bullet that goes off at once, and counts it as one of the moves left; the move's
	/// phases then run as usual and come back here (PostMoveActions4System). With no move or no
	/// gem left, the fireworks follow (LastHurrahEnterHandleItems).
	/// </summary>
	public class LastHurrahHandleItemPlacing : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set; }

		[Inject]
		public LastHurrahEnterHandleItemsSignal lastHurrahEnterHandleItems { get; set; }

		[Inject]
		public UpdateMovesUISignal updateMovesUI { get; set; }

		public override void Execute()
		{
			if (round.gameMode != GameMode.LastHurrah)
			{
				round.gameMode = GameMode.LastHurrah;
				score.SetMultiplier(settings.lastHurrahPlacingScoreMultiplier);
			}

			List<int> gems = itemHelper.GetIndices(ItemTypeId.Normal);
			if (round.moves >= round.maxMoves || gems.Count == 0)
			{
				lastHurrahEnterHandleItems.Dispatch();
				return;
			}

			int index = gems[SeededRandom.NextInt(gems.Count)];
			Entity item = board.GetItemAt(LayerId.Items, index);
			itemFactory.InitBullet(item, index);
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrahPlacing });
			item.EnsureComponent<Activated>(CId.Activated).fromIndex = index;

			++round.moves;
			++round.lastHurrahMovesPlaced;
			updateMovesUI.Dispatch(0f);

			enterHandleItems.Dispatch();
		}
	}
}
