using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The ReceivingInput phase: the board waits for the player. While hints are on, the first
	/// suggested move is shown after the progressive hintInitialDelay, and then the next one every
	/// hintDelay, round and round.
	/// </summary>
	public class ReceivingInputSystem : PhaseSystem
	{
		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IHint hint { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		private float _waited;

		protected override void OnEnter()
		{
			_waited = 0f;
		}

		protected override void OnRendered()
		{
			if(!round.showHint || hint.suggestedMoves.Count == 0)
			{
				_waited = 0f;
				return;
			}

			_waited += Time.deltaTime;
			var progressive = settings.progressive.current;
			float delay = hint.currentHintedMoveIndex == 0 ? progressive.hintInitialDelay : progressive.hintDelay;
			if(_waited < delay)
			{
				return;
			}

			_waited = 0f;
			var possibleMove = hint.suggestedMoves[hint.currentHintedMoveIndex % hint.suggestedMoves.Count];
			ShowHint(possibleMove);
			hint.currentHintedMoveIndex++;
		}

		/// <summary>
		/// The items of the move and of its combos play the hint; the items of the hint shown before
		/// go back to idle.
		/// </summary>
		private void ShowHint(PossibleMove possibleMove)
		{
			foreach(var item in hint.hintedItems)
			{
				AddEvent(item, ItemEventId.Idle);
			}
			hint.hintedItems.Clear();

			var indices = new List<int>();
			indices.Add(possibleMove.move.origin);
			indices.Add(possibleMove.move.target);
			foreach(var combo in possibleMove.resultingCombos)
			{
				indices.AddRange(combo.items);
			}

			foreach(var index in indices)
			{
				var item = board.GetItemAt(LayerId.Items, index);
				if(!hint.hintedItems.Contains(item))
				{
					hint.hintedItems.Add(item);
					AddEvent(item, ItemEventId.Hint);
				}
			}
		}

		private static void AddEvent(Entity item, ItemEventId id)
		{
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = id });
		}
	}
}
