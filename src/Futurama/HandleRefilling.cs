using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Fills the empty cells: items fall south into them, through windows, and a cell whose way up
	/// reaches a spawning field gets a new gem from there. Cells that nothing can fall into straight
	/// take an item sliding in from the north-west or north-east, after which the items above fall
	/// again, until nothing moves. Items held by a cover, or that cannot move, stay. With smart
	/// refill on, the new gems are recoloured when needed so that the board keeps a possible move,
	/// and makes no new combos once the move has cascaded too often. Then the RenderRefilling phase
	/// shows the items arriving.
	/// </summary>
	public class HandleRefilling : Command
	{
		private const float FALL_DURATION = 0.1f;
		private static readonly int[] SLIDE_DIRECTIONS = { 5, 1 };

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set;}

		[Inject]
		public IDistributeColorContraints constraints { get; set;}

		[Inject]
		public RefillGemSignal refillGem { get; set;}

		[Inject]
		public DistributeColorsSignal distributeColors { get; set;}

		[Inject]
		public EnterRenderRefillingSignal enterRenderRefilling { get; set;}

		private readonly List<Entity> _refilled = new List<Entity>();

		public override void Execute()
		{
			bool moved = true;
			while(moved)
			{
				moved = false;
				foreach(var index in board.allIndicesByScreenPositionBottomLeftToTop)
				{
					if(IsHole(index) && FillFromAbove(index))
					{
						moved = true;
					}
				}

				if(moved)
				{
					continue;
				}

				foreach(var index in board.allIndicesByScreenPositionBottomLeftToTop)
				{
					if(IsHole(index) && SlideIn(index))
					{
						moved = true;
						break;
					}
				}
			}

			if(_refilled.Count > 0 && settings.smartRefill.smartRefillEnabled)
			{
				SmartRefill();
			}

			enterRenderRefilling.Dispatch();
		}

		private bool IsHole(int index)
		{
			return board.GetItemAt(LayerId.Items, index).HasComponent(CId.Empty)
				&& !board.IsInvisible(index)
				&& !itemHelper.IsBlocked(index);
		}

		private bool CanFall(int index)
		{
			return board.GetItemAt(LayerId.Items, index).HasComponent(CId.Movable) && !itemHelper.IsBlocked(index);
		}

		/// <summary>
		/// Looks north past windows: a spawning field makes a new gem, a falling item comes down.
		/// An empty cell above is filled first, in a later pass.
		/// </summary>
		private bool FillFromAbove(int index)
		{
			int source = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
			while(source >= 0 && board.GetItemAt(LayerId.Items, source).HasComponent(CId.Window))
			{
				source = board.GetNeighborIndex(source, BoardNeighbors.NORTH);
			}
			if(source < 0)
			{
				return false;
			}

			if(board.GetItemAt(LayerId.Fields, source).HasComponent(CId.Spawning))
			{
				Spawn(index, source);
				return true;
			}

			if(CanFall(source))
			{
				MoveItem(source, index);
				return true;
			}

			return false;
		}

		private bool SlideIn(int index)
		{
			foreach(var direction in SLIDE_DIRECTIONS)
			{
				int source = board.GetNeighborIndex(index, direction);
				if(source >= 0 && CanFall(source))
				{
					MoveItem(source, index);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The empty placeholder goes up to the source cell.
		/// </summary>
		private void MoveItem(int from, int to)
		{
			var item = board.GetItemAt(LayerId.Items, from);
			board.SwapItems(LayerId.Items, from, to);
			AddMove(item, from, to);
		}

		/// <summary>
		/// The cell's placeholder becomes a gem that falls in from the spawning field.
		/// </summary>
		private void Spawn(int index, int spawner)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			refillGem.Dispatch(item);

			var position = item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			var start = board.GetScreenPos(spawner);
			position.x = start.x;
			position.y = start.y;
			AddMove(item, spawner, index);
			_refilled.Add(item);
		}

		private void AddMove(Entity item, int from, int to)
		{
			Moving.Between(board, from, to, FALL_DURATION).StartOn(item);
		}

		/// <summary>
		/// The new gems that are still gems on the board are recoloured when the constraints ask for
		/// it; the old colours stay when they already meet them.
		/// </summary>
		private void SmartRefill()
		{
			var indices = new List<int>();
			foreach(var item in _refilled)
			{
				if(!item.HasComponent(CId.ItemColor) || !item.HasComponent(CId.BoardPosition))
				{
					continue;
				}
				var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
				if(board.GetItemAt(LayerId.Items, position.index) == item)
				{
					indices.Add(position.index);
				}
			}
			if(indices.Count == 0)
			{
				return;
			}

			constraints.RefreshCach();
			var valueObject = new DistributeColors.ValueObject()
			{
				indices = indices,
				timeLimitMS = settings.smartRefill.refillTimeLimitMS
			};

			bool tooManyCascades = round.cascades >= settings.smartRefill.maxCascadesThisMove
				|| (level.maxCascades > 0 && round.cascades >= level.maxCascades);
			if(tooManyCascades)
			{
				valueObject.constraints.Add(constraints.NoCombo);
			}
			valueObject.constraints.Add(constraints.SingleMatch);

			var distributed = new ReturnValue<bool>();
			distributeColors.Dispatch(distributed, valueObject);
			if(distributed.value)
			{
				lastRoundStatistics.gemRefilled = true;
			}
		}
	}
}
