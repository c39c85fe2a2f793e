/*
 * Opens the collections UI behind a loading screen. It goes to the card-claim view first when
 * cards are waiting in cardsToClaim. The command is retained until the loading callback runs,
 * which releases it.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
	public class ShowCollections : Command {
		public ShowCollections() : base() {}

		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get ; set ; }
		[Inject] public IUser user {get;set;}

		public override void Execute() {
			Retain (); // <-- have to do this since we're doing this killer lambda thing
			loadingScreenService.StartLoading (() => {
				// Checked inside the callback, so it sees cardsToClaim as it is when loading
				// finishes.
				if (user.collectionsData.cardsToClaim.Count > 0) {
					managedViewEvent.Dispatch ("!ClaimCards");
				} else {
					managedViewEvent.Dispatch ("!ShowCollections");
				}

				Release(); // <-- we're done!
			});
		}
	}
}
