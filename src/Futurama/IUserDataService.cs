namespace Alsanor.Futurama
{
    /// <summary>
    /// The store of the user's save data: the local copy on disk and its copy on the back end.
    /// Everything callers need comes from IKeyValueStore.
    /// </summary>
    public interface IUserDataService : IKeyValueStore
    {
    }
}
