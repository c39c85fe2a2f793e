using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Shows what each cell scored during the move as a score text on the cell (a Score event on the
	/// cell's field, or on its item where there is no field), then clears the cells' scores for the
	/// next move. The total score is kept.
	/// </summary>
	public class AddScoreTexts : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IScore score { get; set;}

		public override void Execute()
		{
			foreach(var index in board.allIndices)
			{
				int amount = score.GetFieldScore(index);
				if(amount <= 0)
				{
					continue;
				}

				Entity item = board.GetItemAt(LayerId.Fields, index);
				if(board.IsNullEntity(item))
				{
					item = board.GetItemAt(LayerId.Items, index);
				}
				if(board.IsNullEntity(item))
				{
					continue;
				}

				var scoreEvent = new ItemEvents.Event()
				{
					id = ItemEventId.Score,
					delay = score.GetFieldScoreDelay(index)
				};
				scoreEvent.options["score"] = amount;
				scoreEvent.options["color"] = score.GetFieldScoreColor(index);
				item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(scoreEvent);
			}

			score.Reset();
		}
	}
}
