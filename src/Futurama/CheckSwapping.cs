/*
 * Decides whether a swap between the current move's origin and target is legal. Either side
 * holding an always-swappable item, or the swap producing combos, lets the move start: the combos
 * go to processing and tutorial input is reported when a tutorial is active. Otherwise the swap
 * counts as illegal, plays a sound or shows a hint, and is reverted. Always-swappable items are
 * marked activated with the partner cell and its colour before combos are searched.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class CheckSwapping : Command
	{
		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputComplete { get; set; }

		[Inject]
		public FindCombosSignal findCombos { get; set;}
		
		[Inject]
		public RevertSwappingSignal revertSwapping { get; set;}
		
		[Inject]
		public ProcessCombosSignal processCombos { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public ShowGameMessageSignal showGameMessage { get; set;}

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public InitMoveSignal initMove { get; set;}

		[Inject]
		public IAudioService audioService { get; set;}

		public override void Execute()
		{
			// Both directions are checked so each always-swappable side records its own partner
			// cell and that cell's colour.
			bool wormholeOrigin = HandleIsAlwaysSwappable(move.origin, move.target);
			bool wormholeTarget = HandleIsAlwaysSwappable(move.target, move.origin);

			var combos = FindCombos(move.origin, move.target);
			bool allwaysSwappable = wormholeOrigin || wormholeTarget;

			if(combos.Count > 0 || allwaysSwappable) {
				initMove.Dispatch();

				processCombos.Dispatch(combos, true);

				if (tutorial.isActive)
				{
					tutorialInputComplete.Dispatch();
				}

			} else {
				HandleIllegalSwap();
				revertSwapping.Dispatch();
			}
		}

		private void HandleIllegalSwap()
		{
			round.illegalMoves += 1;
			
			// Once the round's illegal count reaches the progressive threshold, the hint replaces
			// the illegal-swap sound. With a threshold of 3, the first two illegal swaps play the
			// sound and the third and later show the hint.
			if (round.illegalMoves >= settings.progressive.current.illegalMovesBeforeShowingHint)
			{
				int silverDiggerBonus = 0;
				showGameMessage.Dispatch(GameMessageType.Hint, silverDiggerBonus);
				audioService.Play(AudioId.Match4Hint);
			}
			else
			{
				audioService.Play(AudioId.IllegalSwap);
			}
		}

		private bool HandleIsAlwaysSwappable(int index, int fromIndex)
		{
			var item = board.GetItemAt(LayerId.Items, index);

			var isAlwaysSwappable = item.HasComponent(CId.AlwaysSwappable);

			if(isAlwaysSwappable){
				var component = item.AddComponent<Activated>(CId.Activated);

				component.fromIndex = fromIndex;
				component.color = GetColor(fromIndex);

			}

			return isAlwaysSwappable;
		}

		private ColorId GetColor(int index){

			var item = board.GetItemAt(LayerId.Items, index);

			var c = ColorId.None;
			// An item without a colour component yields None.
			if(item.HasComponent(CId.ItemColor)){
				c = item.GetComponent<ItemColor>(CId.ItemColor).id;
			}
			return c;
		}

		private IList<Combo> FindCombos(int originIndex, int targetIndex)
		{
			var combos = new List<Combo>();
			var indices = new List<int>();
			indices.Add(originIndex);
			indices.Add(targetIndex);

			// The signal's listener fills this list, and it is read back after Dispatch returns.
			findCombos.Dispatch(combos, indices, false);

			return combos;
		}

	}
}
