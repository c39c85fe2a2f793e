/*
 * Every line in Execute maps a signal type to a command type through Strange's command binder.
 * Nothing runs at bind time. Each dispatch of a bound signal creates the command, injects the
 * values passed to Dispatch by their types along with the game context's bindings, and calls
 * Execute. The only other binding is the mediator mapping near the end, which must exist before
 * BindGameMediators runs, because that command injects it to register the game's views.
 */
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Binds the game context's own signals to their commands. The signals shared with the app
	/// are bound in BindCrossContextToGame, the companion's in InitCompanion. The game also gets
	/// its own mediation, so views of the game scene are mediated with the round's models.
	/// </summary>
	public class BindGameCommands : Command
	{
		/// <summary>
		/// Commands are only built when their signals are dispatched, so the order of these lines
		/// does not change behaviour. A signal with no binding here or elsewhere in the context
		/// only reaches its listeners.
		/// </summary>
		public override void Execute()
		{
			//Board
			commandBinder.Bind<AddNewItemStackSignal>().To<AddNewItemStack>();
			// Commands created from this binder are injected from the game context, so they see
			// the round's models from BindGameModels and not models bound in the app context
			// without CrossContext.
			commandBinder.Bind<InitBoardItemStackSignal>().To<InitBoardItemStack>();
			commandBinder.Bind<DistributeColorsSignal>().To<DistributeColors>();
			commandBinder.Bind<SolveColorsSignal>().To<SolveColors>();
			commandBinder.Bind<FindSolvableColorsSignal>().To<FindSolvableColors>();
			commandBinder.Bind<SpawnItemOnColorsSignal>().To<SpawnItemOnColors>();

			//Input
			commandBinder.Bind<AddTouchesSignal>().To<AddTouches>();
			// Strange hands dispatch values to the command by type, so a signal can carry at most
			// one value of each type into its command.
			commandBinder.Bind<HandleDragInputSignal>().To<HandleDragInput>();
			commandBinder.Bind<HandleTapInputSignal>().To<HandleTapInput>();
			commandBinder.Bind<CheckSwappingSignal>().To<CheckSwapping>();
			commandBinder.Bind<RevertSwappingSignal>().To<RevertSwapping>();

			//Combos
			commandBinder.Bind<FindCombosSignal>().To<FindCombos>();
			commandBinder.Bind<ProcessCombosSignal>().To<ProcessCombos>();
			commandBinder.Bind<ScoreComboSignal>().To<ScoreCombo>();
			commandBinder.Bind<FindAndDissolveCombosSignal>().To<FindAndDissolveCombos>();
			commandBinder.Bind<CreateMatchSignal>().To<CreateMatch>();
			commandBinder.Bind<FindActivatedSignal>().To<FindActivated>();

			//Hits and removal
			commandBinder.Bind<HitItemSignal>().To<HitItem>();
			commandBinder.Bind<HitNeighborsSignal>().To<HitNeighbors>();
			commandBinder.Bind<HitCollateralSignal>().To<HitCollateral>();
			commandBinder.Bind<HitAllLayersSignal>().To<HitAllLayers>();
			commandBinder.Bind<HitAllItemsSignal>().To<HitAllItems>();
			commandBinder.Bind<RemoveAndScoreItemSignal>().To<RemoveAndScoreItem>();
			commandBinder.Bind<AnimateDissolveItemSignal>().To<AnimateDissolveItem>();
			commandBinder.Bind<ScoreItemHitsSignal>().To<ScoreItemHits>();
			commandBinder.Bind<CreateObjectiveScoredSignal>().To<CreateObjectiveScored>();
			commandBinder.Bind<AddScoreTextsSignal>().To<AddScoreTexts>();

			//Dropping and refill
			commandBinder.Bind<HandleDroppingSignal>().To<HandleDropping>();
			commandBinder.Bind<HandleRefillingSignal>().To<HandleRefilling>();
			commandBinder.Bind<SpawnItemSignal>().To<SpawnItem>();
			commandBinder.Bind<RefillGemSignal>().To<RefillGem>();
			commandBinder.Bind<EnsureMinDroppableCountSignal>().To<EnsureMinDroppableCount>();

			//Phases
			commandBinder.Bind<EnterReceivingInputSignal>().To<EnterReceivingInput>();
			// A new command instance is made for each dispatch, so anything that must outlast one
			// dispatch lives in the injected singleton models, not in command fields.
			commandBinder.Bind<EnterHandleItemsSignal>().To<EnterHandleItems>();
			commandBinder.Bind<EnterScoringSignal>().To<EnterScoring>();
			commandBinder.Bind<EnterRenderDissolvingSignal>().To<EnterRenderDissolving>();
			commandBinder.Bind<EnterCleanUpSignal>().To<EnterCleanUp>();
			commandBinder.Bind<EnterRenderRefillingSignal>().To<EnterRenderRefilling>();
			commandBinder.Bind<EnterRenderBoostsSignal>().To<EnterRenderBoosts>();
			commandBinder.Bind<EnterPostMoveActions2Signal>().To<EnterPostMoveActions2>();

			//Move
			commandBinder.Bind<InitMoveSignal>().To<InitMove>();
			commandBinder.Bind<UpdateMovesUISignal>().To<UpdateMovesUI>();
			// None of these bindings is marked Once, so each stays in force for the life of the
			// context and runs on every dispatch.
			commandBinder.Bind<HandleEndOfMoveSignal>().To<HandleEndOfMove>();
			commandBinder.Bind<GetObjectiveProgressSignal>().To<GetObjectiveProgress>();
			commandBinder.Bind<CheckWinningConditionsSignal>().To<CheckWinningConditions>();
			commandBinder.Bind<UpdateRoundStatsSignal>().To<UpdateRoundStats>();
			commandBinder.Bind<HandleWinSignal>().To<HandleWin>();
			commandBinder.Bind<HandleLossSignal>().To<HandleLoss>();
			commandBinder.Bind<PrepareNextMoveSignal>().To<PrepareNextMove>();
			commandBinder.Bind<InitInputSignal>().To<InitInput>();
			commandBinder.Bind<AdvanceTutorialSignal>().To<AdvanceTutorial>();
			commandBinder.Bind<ReshuffleGemsSignal>().To<ReshuffleGems>();
			commandBinder.Bind<AnimateReshuffleSignal>().To<AnimateReshuffle>();
			commandBinder.Bind<CheckForViralSpreadingSignal>().To<CheckForViralSpreading>();

			//Hints
			commandBinder.Bind<PrepareHintSignal>().To<PrepareHint>();
			commandBinder.Bind<ResetHintSignal>().To<ResetHint>();

			//Companion
			commandBinder.Bind<GetCompanionTargetsSignal>().To<GetCompanionTargets>();
			commandBinder.Bind<MarkTargetsSignal>().To<MarkTargets>();
			commandBinder.Bind<ResetTargetsSignal>().To<ResetTargets>();
			commandBinder.Bind<SetNewCompanionColorSignal>().To<SetNewCompanionColor>();
			commandBinder.Bind<HandleMagnetoAnimationDoneSignal>().To<HandleMagnetoAnimationDone>();

			//Boosts
			commandBinder.Bind<ActivateTileClearBoostSignal>().To<ActivateTileClearBoost>();
			commandBinder.Bind<ActivateItemSwapBoostSignal>().To<ActivateItemSwapBoost>();
			commandBinder.Bind<ActivateBoostWithoutInputSignal>().To<ActivateBoostWithoutInput>();
			commandBinder.Bind<AcceptTileClearBoostSignal>().To<AcceptTileClearBoost>();
			commandBinder.Bind<AcceptHailstormBoostSignal>().To<AcceptHailstormBoost>();
			commandBinder.Bind<AcceptSuperDroneDeliveryBoostSignal>().To<AcceptSuperDroneDeliveryBoost>();
			commandBinder.Bind<HandleTileClearBoostSignal>().To<HandleTileClearBoost>();
			// Each signal here has exactly one command and no InSequence, so no binding is a
			// chain. A command that dispatches another bound signal runs that command before its
			// own Execute returns.
			commandBinder.Bind<HandleItemSwapBoostSignal>().To<HandleItemSwapBoost>();
			commandBinder.Bind<HandleBoostWithoutInputSignal>().To<HandleBoostWithoutInput>();
			commandBinder.Bind<ResetBoostSelectionSignal>().To<ResetBoostSelection>();
			commandBinder.Bind<HandleBoostRenderingFinishedSignal>().To<HandleBoostRenderingFinished>();

			//Pregame boosts
			commandBinder.Bind<PreparePregameBoostsSignal>().To<PreparePregameBoosts>();
			commandBinder.Bind<HandlePregameBoostsSignal>().To<HandlePregameBoosts>();
			commandBinder.Bind<ExecutePregameBoostSignal>().To<ExecutePregameBoost>();
			commandBinder.Bind<HandleColorSortSignal>().To<HandleColorSort>();
			commandBinder.Bind<DeductPregameBoostsSignal>().To<DeductPregameBoosts>();

			//Last hurrah
			commandBinder.Bind<LastHurrahHandleItemPlacingSignal>().To<LastHurrahHandleItemPlacing>();
			// These bindings only add commands; the app-shared signals that lead into this part of
			// the round are bound in BindCrossContextToGame.
			commandBinder.Bind<LastHurrahScoreCompanionSignal>().To<LastHurrahScoreCompanion>();
			commandBinder.Bind<LastHurrahEnterHandleItemsSignal>().To<LastHurrahEnterHandleItems>();
			commandBinder.Bind<LastHurrahEnterScoringSignal>().To<LastHurrahEnterScoring>();
			commandBinder.Bind<LastHurrahEnterRenderFireworksSignal>().To<LastHurrahEnterRenderFireworks>();
			commandBinder.Bind<LastHurrahEnterCleanupSignal>().To<LastHurrahEnterCleanup>();
			commandBinder.Bind<HandleLastHurrahFinishedSignal>().To<HandleLastHurrahFinished>();

			//Level mechanics
			commandBinder.Bind<MoveItemToSignal>().To<MoveItemTo>();
			commandBinder.Bind<HandleClimbingSignal>().To<HandleClimbing>();
			commandBinder.Bind<HandleSpawnClimberSignal>().To<HandleSpawnClimber>();
			commandBinder.Bind<CheckClimberColorsSignal>().To<CheckClimberColors>();
			commandBinder.Bind<ExecuteBossMoveSignal>().To<ExecuteBossMove>();
			commandBinder.Bind<UpdateBossBattleUISignal>().To<UpdateBossBattleUI>();
			commandBinder.Bind<HandleWarpFieldSignal>().To<HandleWarpField>();
			commandBinder.Bind<HandleViralSpreadingSignal>().To<HandleViralSpreading>();
			commandBinder.Bind<UnlockChestSignal>().To<UnlockChest>();
			commandBinder.Bind<HandleNibblonianSignal>().To<HandleNibblonian>();
			commandBinder.Bind<EatItemSignal>().To<EatItem>();
			commandBinder.Bind<RotateCannonsSignal>().To<RotateCannons>();
			commandBinder.Bind<FindShootingTargetsSignal>().To<FindShootingTargets>();
			commandBinder.Bind<FindExplosionTargetsSignal>().To<FindExplosionTargets>();
			commandBinder.Bind<HitWheelSignal>().To<HitWheel>();

			//Mediation
			injectionBinder.Bind<IMediatorMapping>().Bind<IMediatorCache>().To<MediatorMapping>().ToSingleton();
			// MediateView in this context resolves the game's mapping, so a view mediated through
			// this signal gets a mediator injected with the round's models.
			commandBinder.Bind<MediateViewSignal>().To<MediateView>();
		}
	}
}
