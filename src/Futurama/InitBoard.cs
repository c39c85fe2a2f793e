using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Sizes the board to the level.
	/// </summary>
	public class InitBoard : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		public override void Execute()
		{
			board.Init(level.width, level.height);
		}
	}
}
