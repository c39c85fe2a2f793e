using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Binds every app model to its class as a singleton. The models a game context also injects
	/// are bound cross-context, so the game sees the app's instances.
	/// </summary>
	public class BindAppModels : Command
	{
		public override void Execute()
		{
			// Shared with the game context.
			BindCrossContext<IUser, User>();
			BindCrossContext<IUIState, UIState>();
			BindCrossContext<IUIFlow, UIFlow>();
			BindCrossContext<ILevelDataProvider, LevelDataProvider>();
			BindCrossContext<ISettings, Settings>();
			BindCrossContext<ISession, Session>();
			BindCrossContext<IRateUsStatistics, RateUsStatistics>();
			BindCrossContext<IEvents, Events>();
			BindCrossContext<ITutorialList, TutorialList>();
			BindCrossContext<IBoostsConfig, BoostsConfig>();
			BindCrossContext<ILastRoundStatistics, LastRoundStatistics>();
			BindCrossContext<IGame, Game>();
			// Chosen on the app's start screen, applied by the game.
			BindCrossContext<IPregameBoost, PregameBoost>();

			// App only.
			Bind<IUITransitionState, UITransitionState>();
			Bind<IWorldConfig, WorldConfig>();
			Bind<IGeneral, General>();
			Bind<IPricing, Pricing>();
			Bind<ILives, Lives>();
			Bind<IFakeFriends, FakeFriends>();
			Bind<IOffers, Offers>();
			Bind<ITwitcherConfig, TwitcherConfig>();
			Bind<ICDNConfig, CDNConfig>();
			Bind<ICollections, Collections>();
			Bind<IShips, Ships>();
			Bind<ITimeTicker, TimeTicker>();
			Bind<IDataSync, DataSync>();
			Bind<ITwitcherUserFeed, TwitcherUserFeed>();
			Bind<IBarks, Barks>();
			Bind<IMFS, MFS>();
			// LevelToObjectives reads the colours for the start screen's objectives.
			Bind<IColors, Colors>();

			// The app's mediator registry: BindAppMediators fills it, MediateView reads it.
			injectionBinder.Bind<IMediatorMapping>().Bind<IMediatorCache>().To<MediatorMapping>().ToSingleton();
		}

		private void Bind<TInterface, TModel>()
		{
			injectionBinder.Bind<TInterface>().To<TModel>().ToSingleton();
		}

		private void BindCrossContext<TInterface, TModel>()
		{
			injectionBinder.Bind<TInterface>().To<TModel>().ToSingleton().CrossContext();
		}
	}
}
