/*
 * Decides whether the starter-pack popup should show and records when the starter pack was first
 * unlocked. When all the conditions hold, the command stores the current epoch time, saves
 * immediately and flags the popup. Otherwise it clears the flag.
 */
using Zenject;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class CheckForStarterPack : Command
	{
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public IUIState uiState { get; set; }
		[Inject]
		public ITrackingService trackingService { get; set; }

		public override void Execute()
		{
			int currentLevel = LevelDataProvider.CalculateGlobalLevelIndex(user.highestWorldIndex, user.highestLevelIndex);
			// The pack unlocks only when no unlock time has been recorded yet, the player is not a
			// payer, the pack has not been bought, and the highest reached global level is at
			// least the pack's unlock level.
			if(user.starterPackUnlockTime == 0 && !trackingService.playerIsPayer && !user.hasBoughtStarterPack && currentLevel >= pricing.starterPack.unlockLevel)
			{
				// A nonzero unlock time stops the first condition from passing again, so the popup
				// is flagged on only one call.
				user.starterPackUnlockTime = Time.EpochTime();
				bool immediateSave = true;
				saveUser.Dispatch(immediateSave);

				uiState.starterPack.showStarterPackPopup = true;
			}
			else
			{
				uiState.starterPack.showStarterPackPopup = false;
			}
		}
	}
}
