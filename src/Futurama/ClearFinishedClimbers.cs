using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Takes the climbers that reached the top off the board, so they no longer lose the round.
	/// With the flag set (a bought climber continue) the round goes on, as after bought moves;
	/// without it the purchase that follows (AddMoves, AddHealth) goes on with it.
	/// </summary>
	public class ClearFinishedClimbers : Command
	{
		[Inject]
		public bool continueRound { get; set; }

		[Inject]
		public IClimber climber { get; set; }

		[Inject]
		public IItemCounter itemCounter { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public EnterRenderDissolvingSignal enterRenderDissolving { get; set; }

		public override void Execute()
		{
			foreach (Entity item in new List<Entity>(climber.climbersReachedTop))
			{
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });
				itemCounter.RemoveItem(ItemTypeId.Climber.ToString());
			}
			climber.climbersReachedTop.Clear();

			if (continueRound)
			{
				enterRenderDissolving.Dispatch();
			}
		}
	}
}
