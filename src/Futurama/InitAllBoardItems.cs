using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gives every board cell its stack of entities, built from the level.
	/// </summary>
	public class InitAllBoardItems : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public AddNewItemStackSignal addNewItemStack { get; set; }

		public override void Execute()
		{
			foreach (int index in board.allIndices)
			{
				addNewItemStack.Dispatch(index);
			}
		}
	}
}
