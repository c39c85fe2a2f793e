using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Last init command of the game context: the board stands, so the game reports itself loaded
	/// and initialises its UI.
	/// </summary>
	public class InitGame : Command
	{
		[Inject]
		public GameLoadedSignal gameLoaded { get; set; }

		[Inject]
		public InitGameUISignal initGameUI { get; set; }

		public override void Execute()
		{
			gameLoaded.Dispatch();
			initGameUI.Dispatch(new ReturnValue<GameUIData>());
		}
	}
}
