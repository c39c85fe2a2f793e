using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Once per move, after the board has settled, every climber climbs one cell north: it changes
	/// places with the item there when that item can be climbed over and nothing in either cell
	/// prevents climbing. A climber whose way north leaves the board, or reaches a piece that loses
	/// the round when a climber gets there (the blockers and spawning fields along the top), has
	/// reached the top. The climbers highest up climb first, so one below can follow into the cell
	/// they leave. isClimbing tells whether a climber moved.
	/// </summary>
	public class HandleClimbing : Command
	{
		[Inject]
		public ReturnValue<bool> isClimbing { get; set;}

		[Inject]
		public IClimber climber { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public MoveItemToSignal moveItemTo { get; set;}

		public override void Execute()
		{
			if(!climber.shouldClimb)
			{
				return;
			}
			climber.shouldClimb = false;

			// Index order runs from the top row down.
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Climbing))
			{
				Climb(index);
			}
		}

		private void Climb(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			int north = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
			if(north < 0 || itemHelper.StackContainsComponent(CId.ClimberLoseCondition, north))
			{
				if(!climber.climbersReachedTop.Contains(item))
				{
					climber.climbersReachedTop.Add(item);
				}
				return;
			}

			var above = board.GetItemAt(LayerId.Items, north);
			if(!above.HasComponent(CId.Climbable)
				|| itemHelper.StackContainsComponent(CId.PreventClimbing, index)
				|| itemHelper.StackContainsComponent(CId.PreventClimbing, north))
			{
				return;
			}

			board.SwapItems(LayerId.Items, index, north);
			Move(item, index, north);
			Move(above, north, index);
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Climb });
			isClimbing.value = true;
		}

		private void Move(Entity item, int origin, int target)
		{
			moveItemTo.Dispatch(new MoveItemData()
			{
				item = item,
				originIndex = origin,
				targetIndex = target,
				duration = settings.view.climberMoveAnimationDuration,
				updateBoardPosition = false
			});
		}
	}
}
