/*
 * Gives the game context its own singletons for the board, phases, scoring, objectives and level
 * mechanics, plus two fixed values: the level and its tutorial, both read from app models when
 * this command runs.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Binds the round's models as singletons of the game context. The level is the level data
	/// provider's current level itself, so the game and the app see the same level.
	/// </summary>
	public class BindGameModels : Command
	{
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITutorialList tutorialList { get; set; }

		public override void Execute()
		{
			// ToValue keeps the object current at this moment. A later change of
			// levelDataProvider.currentLevel does not reach this context's ILevel.
			injectionBinder.Bind<ILevel>().ToValue(levelDataProvider.currentLevel);

			Bind<IBoard, Board>();
			Bind<IGamePhases, GamePhases>();
			Bind<IRound, Round>();
			Bind<ICurrentMove, CurrentMove>();
			Bind<IHint, Hint>();
			// The app binds its own IColors without CrossContext, so the game's instance is
			// separate from the one the start screen uses.
			Bind<IColors, Colors>();
			Bind<ILayerMap, LayerMap>();
			Bind<IItemCounter, ItemCounter>();
			Bind<IItemHelper, ItemHelper>();
			Bind<IEntityCache, EntityCache>();
			Bind<IDropping, Dropping>();
			Bind<IConnections, Connections>();
			Bind<IScore, Score>();
			Bind<IRoundStats, RoundStats>();
			Bind<IObjectives, Objectives>();
			Bind<IGameMessage, GameMessage>();
			Bind<IItemFactory, ItemFactory>();
			Bind<IFindCombosHelper, FindCombosHelper>();
			Bind<IFindPossibleMovesHelper, FindPossibleMovesHelper>();
			Bind<IDistributeColorContraints, DistributeColorConstraints>();

			Bind<ICompanion, Companion>();
			// The tutorial is looked up once, by the current level's name, and stays fixed for
			// this context.
			injectionBinder.Bind<ITutorial>().ToValue(tutorialList.GetTutorial(levelDataProvider.currentLevel.name));
			Bind<IBossBattle, BossBattle>();
			Bind<IBoost, Boost>();
			Bind<IClimber, Climber>();
			Bind<IWarpField, WarpField>();
			Bind<IViralSpread, ViralSpread>();
			Bind<IChests, Chests>();
			Bind<INibblonian, Nibblonian>();
			Bind<IAnimationHelper, AnimationHelper>();
		}

		/// <summary>
		/// Singletons of this injection binder, each created on its first injection here.
		/// </summary>
		private void Bind<TInterface, TModel>()
		{
			injectionBinder.Bind<TInterface>().To<TModel>().ToSingleton();
		}
	}
}
