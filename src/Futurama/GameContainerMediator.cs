using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Mediates the container of the "Game" screen. Once the screen's container is there, the app
	/// adds the game prefab to it, which starts the game context.
	/// </summary>
	public class GameContainerMediator : Mediator<IGameContainerView>
	{
		[Inject]
		public IContextView contextView { get; set; }

		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			((IAppView)contextView).AddGame(PrefabAssetPath.GAME);
		}

		/// <summary>
		/// A game the app has not removed (the round quit to the map) goes with its screen.
		/// </summary>
		public override void OnRemove()
		{
			removeGame.Dispatch();
			base.OnRemove();
		}
	}
}
