/*
 * Scans the item layer for viral items and decides whether viral spreading happens this turn,
 * keeping a count of moves without spread on the shared spread state.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	public class CheckForViralSpreading : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IViralSpread viralSpread { get; set;}

		public override void Execute ()
		{
			var hasViralTile = false;
			var hasViralFactory = false;
			var length = board.count;
			for(var i=0; i < length; i++){
				var item = board.GetItemAt(LayerId.Items, i);
				if(item.HasComponent(CId.Viral)){

					if(item.HasComponent(CId.Factory)){
						hasViralFactory = true;
					}else{
						hasViralTile = true;
					}
				}

				// One plain viral tile settles the outcome, so the scan stops early.
				if(hasViralTile){
					break;
				}
			}

			// A viral tile always spreads. A factory alone spreads only after a move without
			// spread: counter 0 rises to 1, and the next check spreads and resets it to 0.
			var spread = hasViralTile || (hasViralFactory && viralSpread.movesWithoutSpread > 0);
			if(spread){
				viralSpread.isSpreading = true;
				viralSpread.movesWithoutSpread = 0;
			}else if(hasViralFactory){
				viralSpread.movesWithoutSpread += 1;
			}
		}

	}
}
