using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Mediates the container of the "Game" screen. Once the screen's container is there, the app
	/// adds the game prefab to it, which starts the game context. The loading screen a comic shown
	/// over the game ends behind goes once the comic has gone. When the screen goes without the app
	/// removing the game (the round quit to the map, the won screen's collections), the container
	/// goes, and with it the game.
	/// </summary>
	public class GameContainerMediator : Mediator<IGameContainerView>
	{
		private const string COMIC_SCREEN_ID = "Comic";

		[Inject]
		public IContextView contextView { get; set; }

		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			((IAppView)contextView).AddGame(PrefabAssetPath.GAME);
			uiFlow.screens[COMIC_SCREEN_ID].viewStateChanged += OnComicStateChanged;
		}

		public override void OnRemove()
		{
			uiFlow.screens[COMIC_SCREEN_ID].viewStateChanged -= OnComicStateChanged;
			// Once the game is removed, its command no longer answers the signal.
			removeGame.Dispatch();
			base.OnRemove();
		}

		private void OnComicStateChanged()
		{
			if (uiFlow.GetViewState(COMIC_SCREEN_ID) == UIFlow.ViewState.Inactive)
			{
				loadingScreenService.FinishLoading();
			}
		}
	}
}
