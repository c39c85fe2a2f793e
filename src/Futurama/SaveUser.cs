using Alsanor.Foundation.Json;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
  public class SaveUser : Command
	{
    //! [Injection and Signalling]
    // Injected data for the command.
    [Inject]
    public bool localOnly { get; set; }

    [Inject]
    public IUser user { get; set; }
    [Inject]
    public IUserDataService userDataService { get; set; }
    [Inject]
    public RefreshUserSignal refreshUser { get; set; }

    public override void Execute ()
    {
      // Look for updates -> is dispatch only -> user model is already up to date
      ReturnValue<bool>  updated = new ReturnValue<bool>();
      // The refresh runs first so server data is merged. When it already wrote to disk, the write
      // below is skipped.
      refreshUser.Dispatch(updated);

      lock (userDataService.dataLock)
      {
        // Checked again under the lock for a pending eTag before saving.
        if (userDataService.state == ServiceState.NewETagAvailable) {
          user.eTag = userDataService.eTag;
          userDataService.state = ServiceState.Idle;
        }
      }

      if (!updated.value) {
        userDataService.WriteToDisk (user.ExportLocal ());
      }

      if (!localOnly) {
        // Sends the current eTag along with the network export.
        userDataService.SynchronizeWithNetwork (user.ExportToNetwork (), user.eTag);
      }
    }
	}
}
