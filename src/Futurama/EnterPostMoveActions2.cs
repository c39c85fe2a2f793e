/*
 * Advances conveyor belts one step on the user's turn, then enters the PostMoveActions2 phase. For
 * each conveying field, the item and cover on that cell become either a normal move to the next
 * path cell or, on the last cell of a non-looping path, a warp that slides off past the last cell
 * and back in before the first. Board slots are rewritten only after the whole scan, so an item
 * moved into a later cell is not picked up again in the same pass. The belt sound plays once if
 * any conveyor ran.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class EnterPostMoveActions2 : Command
	{
		[Inject]
		public IGamePhases phases {get;set;}

		[Inject]
		public IBoard board {get;set;}

		[Inject]
		public MoveItemToSignal moveItemTo{ get; set;}

		[Inject]
		public IAudioService audioService { get; set;}

		[Inject]
		public IRound round { get; set;}
	
		public override void Execute ()
		{
			// Conveyors are applied first, so the new phase sees items already in their new board
			// slots.
			HandleConveyor();

			phases.Enter (PhaseType.PostMoveActions2); 
		}


		private const float MOVE_DURATION = 0.5f;


		public void HandleConveyor()
		{
			var conveyorMoves = new List<MoveItemData>();
			var warpMoves = new List<MoveItemData>();

			var applied = false;

			foreach(var i in board.allIndices)
			{
				var field = board.GetItemAt(LayerId.Fields, i);
				// Other player types leave every belt still.
				if(field.HasComponent(CId.Conveying) && round.currentPlayerType == PlayerTypeId.User)
				{
					applied = true;

					var conveying = field.GetComponent<Conveying>(CId.Conveying);

					var fromIndex = conveying.path.indices[conveying.index];
					// The next cell wraps with modulo: with length 4 and index 3, the target is
					// path[0].
					var targetIndex = conveying.path.indices[(conveying.index + 1) % conveying.path.length];
					// The length is added before the second modulo because C# % keeps a negative
					// sign: index 0 with length 4 gives ((-1 % 4) + 4) % 4 = 3, the last cell.
					var enterDirectionIndex = (((conveying.index - 1) % conveying.path.length) + conveying.path.length) % conveying.path.length;
					var enterDirection = board.GetDirection(conveying.path.indices[enterDirectionIndex], fromIndex);

					// Only the last cell of a non-looping path warps; on a loop the modulo wrap
					// moves items normally.
					var warpHappening = !conveying.path.isLoop && conveying.index == conveying.path.indices.Count - 1;

					var layerIndeces = new []
					{
						board.GetItemAt(LayerId.Items, i),
						board.GetItemAt(LayerId.Covers, i),
					};

					foreach (var item in layerIndeces)
					{
						// Entities without a BoardPosition are left alone.
						if(!item.HasComponent(CId.BoardPosition))
							continue;

						if (warpHappening)
						{
							var warpOutEvent = new ItemEvents.Event()
							{
								id = ItemEventId.ConveyorWarpOut,
								delay = 0.0f,
							};

							// The warp-in event starts 0.25 after warp-out, the same as the
							// duration of each Moving step queued in AddWarpMove.
							var warpInEvent = new ItemEvents.Event()
							{
								id = ItemEventId.ConveyorWarpIn,
								delay = 0.25f,
							};

							var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
							events.events.Add(warpOutEvent);
							events.events.Add(warpInEvent);
							var moveFromData = this.AddWarpMove(item, conveying);
							warpMoves.Add(moveFromData);
						}
						else
						{
							// updateBoardPosition is false because the board slots are rewritten
							// below, after the scan.
							conveyorMoves.Add(new MoveItemData()
							{
								item = item,
								originIndex = fromIndex,
								targetIndex = targetIndex,
								duration = MOVE_DURATION,
								updateBoardPosition = false,
								delay = 0f
							});
						}
					}
				}
			}

			foreach (var move in conveyorMoves){
				moveItemTo.Dispatch (move);
				UpdateBoardPosition(move.item, move.targetIndex);
			}

			// Warps are animated by the queued Moving components, so only the board slot changes
			// here.
			foreach (var move in warpMoves){
				UpdateBoardPosition(move.item, move.targetIndex);
			}

			if(applied){
				audioService.Play (AudioId.TriggerConveyorBelt);
			}
		}

	
		private MoveItemData AddWarpMove(Entity itemToMove, Conveying conveying)
		{
			var toIndex = conveying.path.indices[0];
			var enterFirstIndex = conveying.path.indices[1];
			
			var firstPosition = BoardIndexToScreenPos(toIndex);
			var enterFirstPosition = BoardIndexToScreenPos(enterFirstIndex);
			// The off-board point lies half a cell step beyond the first cell, away from the
			// second: first (2,0) and second (3,0) give (1.5,0).
			var overboardFromPosition = firstPosition + ((firstPosition - enterFirstPosition) / 2f);
			
			var enterMoveComponent = new Moving()
			{
				startX = overboardFromPosition.x,
				startY = overboardFromPosition.y,
				targetX = firstPosition.x,
				targetY = firstPosition.y,
				duration = 0.25f
			};

			// The exit mirrors the entry: half a step past the last cell, away from the
			// second-to-last.
			var fromIndex = conveying.path.indices[conveying.path.length - 1];
			var exitFirstIndex = conveying.path.indices[conveying.path.length - 2];
			
			var lastPosition = BoardIndexToScreenPos(fromIndex);
			var exitFirstPosition = BoardIndexToScreenPos(exitFirstIndex);
			var overboardToPosition = lastPosition + ((lastPosition - exitFirstPosition) / 2f);
			
			var exitMoveComponent = new Moving()
			{
				startX = lastPosition.x,
				startY = lastPosition.y,
				targetX = overboardToPosition.x,
				targetY = overboardToPosition.y,
				duration = 0.25f
			};

			// Order matters: the exit becomes the current Moving, or joins the queue first, and
			// the entry is queued behind it.
			AddMovingComponent(itemToMove, exitMoveComponent);
			AddMovingComponent(itemToMove, enterMoveComponent);

			var moveFromData = new MoveItemData()
			{
				item = itemToMove,
				targetIndex = toIndex,
			};

			return moveFromData;
		}

		/// <summary>
		/// An existing Moving is never replaced; the new one waits in MovingQueue. Screen position
		/// and its update flag are ensured either way.
		/// </summary>
		private static void AddMovingComponent(Entity item, Moving component)
		{
			if (item.HasComponent(CId.Moving))
			{
				var queueComponent = item.EnsureComponent<MovingQueue>(CId.MovingQueue);
				queueComponent.queue.Enqueue(component);
			}
			else
			{
				item.AddComponent(CId.Moving, component);
			}
			item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			item.EnsureComponent(CId.UpdateScreenPosition);
		}

		/// <summary>
		/// Keeps the entity's BoardPosition index and the board's slot for its layer in agreement.
		/// </summary>
		private void UpdateBoardPosition(Entity item, int targetIndex)
		{
			var boardPosition = item.GetComponent<BoardPosition>(CId.BoardPosition);

			boardPosition.index = targetIndex;
			
			board.SetItemAt(boardPosition.layerId, item, targetIndex);
		}
		
		private Vector2 BoardIndexToScreenPos(int boardIndex)
		{
			// The screen Y also takes the grid X, so a row's vertical position depends on its
			// column.
			return new Vector2(
				board.GetScreenX(board.GetGridX(boardIndex)),
				board.GetScreenY(board.GetGridY(boardIndex), board.GetGridX(boardIndex)));
		}

	}
}
