using Alsanor.Foundation.Localization;
using Alsanor.Services;
using Alsanor.Services.Identity;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Start the async process to resolve an identity conflict.
  /// </summary>
  public class ResolveIdentityConflict : Command
  {
    [Inject]
    public IdentityConflict identityConflict { get; set; }
    [Inject]
    public ManagedViewEventSignal managedViewEvent { get; set; }
    [Inject]
    public SyncUserSignal syncUser { get; set; }
    [Inject]
    public ISocialIdentityService socialIdentityService { get; set; }
    [Inject]
    public IUIState uiState { get; set; }

    public override void Execute()
    {
      //! [Special handling for ConflictType.OldStateVsNewIdState]
      // For some cases we do not ask the user for an ID resolution but just switch automatically to the new ID state
      if (identityConflict.ConflictType == ConflictType.OldStateVsNewIdState) {
        Log.InfoFormat(
          "SOCIAL ID : RESOLVING ID CONFLICT -> AUTO SWITCHING TO NEW ID {0}/{1}",
          identityConflict.NewPassport.UserId,
          identityConflict.NewPassport.UserName
        );

        // Switches to the new passport without asking the player.
        identityConflict.ContinueWith(identityConflict.NewPassport);

        // Copied into locals because the handler runs later, after Execute has returned.
        SyncUserSignal syncUser_ = syncUser;
        ISocialIdentityService  socialIdentityService_ = socialIdentityService;
        // One-shot handler that clears itself after any result.
        socialIdentityService.conflictResolutionComplete = (result) => {
          if (result == IdentityResult.IdentityChangedFromNone) {
            // Only IdentityChangedFromNone leads to a user sync. Any other result is logged as an
            // error.
            syncUser_.Dispatch(0f, () => {});
          }
          else {
            Log.Error("SOCIAL ID: CONFLICT RESOLUTION ENDED WITH WRONG RESULT " + result, "");
          }

          socialIdentityService_.conflictResolutionComplete = null;
        };
      }

      //! [Show conflict popups]
      // Show popups to user for him to decide how to resolve the issue.
      else {
        // All other conflict types wait for the player's choice in the resolve popup.
        uiState.identityConflict.identityConflict = identityConflict;
        uiState.identityConflict.shouldShowResolvePopup = true;
      }
    }
  }
}
