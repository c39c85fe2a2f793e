using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Marks the game as loaded, so the objectives banner may hide and the round may start.
	/// </summary>
	public class GameLoaded : Command
	{
		[Inject]
		public IGame game { get; set; }

		public override void Execute()
		{
			game.loaded = true;
		}
	}
}
