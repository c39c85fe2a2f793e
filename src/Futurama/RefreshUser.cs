using Alsanor.Foundation.Json;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Applies data or an eTag the service has received to the user model. It reports through
  /// updatedData whether anything changed.
  /// </summary>
  public class RefreshUser : Command
	{
    //! [Injection and Signalling]
    // Injected data for the command.
    [Inject]
    public ReturnValue<bool> updatedData { get; set; }

    [Inject]
    public IUser user { get; set; }
    [Inject]
    public IUserDataService userDataService { get; set; }
    [Inject]
    public ILevelDataProvider levelDataProvider { get; set; }
    [Inject]
    public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }
    [Inject]
    public UserDataUpdatedSignal onUserDataUpdatedSignal { get; set; }

    public override void Execute ()
    {
      // Reset so callers see false when the service has nothing new.
      updatedData.value = false;

      //! [Prepare data]
      // Lock the services data while we read its state to avoid concurrent access
      lock (userDataService.dataLock)
      {
        //! [Refresh user data]
        if (userDataService.state == ServiceState.NewDataAvailable && userDataService.data != null) {
          Log.Info ("APP : REFRESH USER -> READ NEW USER DATA FROM SERVICES");
          // Full data takes precedence over an eTag-only update and brings its own eTag.
          user.UpdateNetwork (userDataService.data);
          user.eTag = userDataService.eTag;
          updatedData.value = true;

        // Otherwise only refresh eTag if we have one available
        }
        else if (userDataService.state == ServiceState.NewETagAvailable) {
          Log.Info ("APP : REFRESH USER -> SET NEW ETAG FROM SERVICE");
          user.eTag = userDataService.eTag;
          updatedData.value = true;
        }
        if (updatedData.value) {
          // Set back to Idle so the same data isn't applied twice. This happens inside the lock.
          userDataService.state = ServiceState.Idle;
        }
      }

      if (updatedData.value) {
        userDataService.WriteToDisk (user.ExportLocal ());
        updateFakeFriendsProgress.Dispatch(true);
        onUserDataUpdatedSignal.Dispatch();
      }
    }
	}
}
