/*
 * Mediates the extra-moves screen shown when the player runs out of moves. RefreshView picks the
 * post-game package by how many extra-move purchases were made and doubles the shown moves during
 * a DoubleExtraMoves event. It fills the texts, decides on the starter-pack offer, and then builds
 * the objective list for view.Init. Buying dispatches the buy signal. Continuing quits, gives up,
 * hides the board and later moves to the lost flow. The offer button opens the starter pack and
 * returns here with "!AskForExtraMoves" when that purchase finishes.
 */
using System;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class ExtraMovesMediator : ManagedMediator<IExtraMovesView>
	{
		private const string OFFER_TYPE_STARTER_PACK = "starterpack";

		[Inject]
		public ISettings settings { get; set; }
		
		[Inject]
		public HandleGiveUpSignal handleGiveUp { get; set; }

		[Inject]
		public BuyExtraMovesSignal buyExtraMoves { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public HideBoardSignal hideBoard { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public IUser user { get; set; }

		protected override void WireUp()
		{
			view.onBuyMoves += BuyMoves;
			view.onContinue += Continue;
			view.onShowOffer += ShowOffer;

			RefreshView();
		}

		protected override void TearDown()
		{
			view.onBuyMoves -= BuyMoves;
			view.onContinue -= Continue;
			view.onShowOffer -= ShowOffer;
		}

		protected override void OnShow()
		{
			audioService.Play(AudioId.OutOfMoves, CharacterId.Default);
			audioService.Play(AudioId.CharacterOutOfMoves, levelDataProvider.currentLevel.characterId);
			
			base.OnShow();
		}

		public override void RefreshView()
		{
			// The package is chosen by the count of extra-move purchases so far, so the moves and
			// price offered can differ with each repeat purchase.
			PostGamePackage package = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
			int movesToDisplay = package.moves;
			bool eventActive = false;
			if (events.currentEventType == EventTypeId.DoubleExtraMoves)
			{
				// Only the displayed count is doubled; a package of 5 moves is shown as 10, and
				// the price is unchanged.
				movesToDisplay *= 2;
				eventActive = true;
			}

			view.buttonBuyMovesText = localizationService.GetText("button_extramoves_buymoves", movesToDisplay);
			view.buttonContinueText = localizationService.GetText("button_extramoves_continue");
			view.descriptionText = localizationService.GetText("button_extramoves_description", movesToDisplay);
			view.buttonBuyMovesPriceText = package.price.ToString();
			view.offerAviable = ShouldShowStarterPack();
			view.offerType = OFFER_TYPE_STARTER_PACK;

			UpdateObjectiveProgress(eventActive);
		}

		private void BuyMoves()
		{
			IfAcceptingInput(() =>
			{
				buyExtraMoves.Dispatch(true);
			});
		}

		private void Continue()
		{
			IfAcceptingInput(() =>
			{
				managedViewEvent.Dispatch(_screenId + "!Quit");
				handleGiveUp.Dispatch();

				bool value = false;
				hideBoard.Dispatch(value);

				var mediatorDispatch = managedViewEvent;
				// Runs half the board-hide phase after the hide starts, using the locally copied
				// signal.
				delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () =>
				{
					mediatorDispatch.Dispatch("!ContinueToLost");
				});
			});
		}

		private void ShowOffer()
		{
			var mediatorDispatch = managedViewEvent;
			
			// The callback is replaced before the input gate, even if the click is then ignored.
			// It returns to extra moves whatever the purchase result.
			uiState.addCurrency.onPurchaseFinished = success =>
			{
				mediatorDispatch.Dispatch("!AskForExtraMoves");
			};
			
			IfAcceptingInput(() =>
			{
				managedViewEvent.Dispatch("!ShowStarterPack");
			});
		}
		
		private void UpdateObjectiveProgress(bool eventActive)
		{
			string titleText, textText;
			List<ObjectiveProgress> objectivesProgress;
			if (IsAlmost(lastRoundStatistics.objectivesCompletedFraction))
			{
				titleText = localizationService.GetText("ui_extramoves_title_almost");
				textText = localizationService.GetText("ui_extramoves_text_almost");
				objectivesProgress = FormatObjectivesForAlmost(lastRoundStatistics.objectivesProgress) as List<ObjectiveProgress>;
			}
			else
			{
				titleText = localizationService.GetText("ui_extramoves_title");
				textText = String.Empty;
				// FormatObjectives returns the statistics list itself, so this cast gives null if
				// that list is some other IList type.
				objectivesProgress = FormatObjectives(lastRoundStatistics.objectivesProgress) as List<ObjectiveProgress>;
			}
			
			// Looked up again with the same count, so the boosts match the package priced in
			// RefreshView.
			PostGamePackage package = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
			string movesText = localizationService.GetText("ui_extramoves_moves");

			view.Init(titleText, textText, movesText, objectivesProgress, package.boosts, eventActive);
		}
		
		private IList<ObjectiveProgress> FormatObjectives(IList<ObjectiveProgress> progress)
		{
			// Writes "collected/target" into each shared objective in place, e.g. "3/10".
			foreach(ObjectiveProgress prog in progress)
			{
				prog.displayText = $"{prog.collected}/{prog.target}";
			}
			
			return progress;
		}
		
		/// <summary>
		/// Returns a new list of only the incomplete objectives, each showing the count still
		/// needed; target 10 with 7 collected shows "3". The display text is also changed on the
		/// shared objects.
		/// </summary>
		private IList<ObjectiveProgress> FormatObjectivesForAlmost(IList<ObjectiveProgress> progress)
		{
			var newList = new List<ObjectiveProgress>();
			foreach(ObjectiveProgress prog in progress)
			{
				if(prog.isComplete == false)
				{
					prog.displayText = (prog.target - prog.collected).ToString();
					newList.Add(prog);
				}
			}
			
			return newList;
		}
		
		private bool IsAlmost(float completionPercentage)
		{
			// Uses >=, so a fraction equal to the setting counts as almost; with a setting of 0.8,
			// a fraction of 0.8 takes the almost branch.
			return completionPercentage >= settings.completionPercentageAlmost;
		}

		private bool ShouldShowStarterPack()
		{
			// The offer is shown only inside the window from unlock time up to timerHours later,
			// exclusive. For example, unlock 1000 with 24 hours covers epoch seconds 1000 through
			// 87399. It also needs the setting on, a positive unlock time and no earlier purchase.
			int epochTime = Time.EpochTime();
			return settings.starterPackOnExtraMovesScreen
				   && user.starterPackUnlockTime > 0
				   && epochTime >= user.starterPackUnlockTime
				   && epochTime < user.starterPackUnlockTime + pricing.starterPack.timerHours * 60 * 60
				   && !user.hasBoughtStarterPack;
		}
	}
}
