using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Marks the game as loaded, so the objectives banner may hide and the round may start, and
	/// lets the loading screen that covered the level's start go.
	/// </summary>
	public class GameLoaded : Command
	{
		[Inject]
		public IGame game { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		public override void Execute()
		{
			game.loaded = true;
			loadingScreenService.FinishLoading();
		}
	}
}
