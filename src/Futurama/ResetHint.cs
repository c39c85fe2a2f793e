using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Turns the hint off: the hinted items go back to idle and the suggested moves are dropped.
	/// </summary>
	public class ResetHint : Command
	{
		[Inject]
		public IHint hint { get; set;}

		[Inject]
		public IRound round { get; set;}

		public override void Execute()
		{
			foreach(var item in hint.hintedItems)
			{
				item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Idle });
			}
			hint.hintedItems.Clear();
			hint.suggestedMoves.Clear();
			hint.currentHintedMoveIndex = 0;
			round.showHint = false;
		}
	}
}
