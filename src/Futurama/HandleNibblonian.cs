using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Once per move, after the board has settled, every Nibblonian that is due to move (its
	/// ToMoveNibblonian, which each swap gives back) eats its way into a neighbouring cell picked
	/// at random: a cell whose item it eats, or an empty one, with nothing in it that prevents a
	/// Nibblonian's move. One without such a neighbour stays where it is.
	/// </summary>
	public class HandleNibblonian : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public EatItemSignal eatItem { get; set;}

		public override void Execute()
		{
			var nibblonians = new List<Entity>();
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.ToMoveNibblonian))
			{
				nibblonians.Add(board.GetItemAt(LayerId.Items, index));
			}

			foreach(var nibblonian in nibblonians)
			{
				nibblonian.PreventComponent(CId.ToMoveNibblonian);
				int index = nibblonian.GetComponent<BoardPosition>(CId.BoardPosition).index;

				var targets = new List<int>();
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					var item = board.GetItemAt(LayerId.Items, neighbor);
					if((item.HasComponent(CId.EatableByNibblonian) || item.HasComponent(CId.Empty))
						&& !itemHelper.StackContainsComponent(CId.PreventNibblonianMove, neighbor))
					{
						targets.Add(neighbor);
					}
				}
				if(targets.Count == 0)
				{
					continue;
				}

				eatItem.Dispatch(new EatItemOptions()
				{
					nibblonian = nibblonian,
					targetIndex = targets[SeededRandom.NextInt(targets.Count)],
					duration = settings.view.nibblonianMoveAnimationDuration
				});
			}
		}
	}
}
