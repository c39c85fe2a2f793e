namespace Alsanor.Futurama
{
    /// <summary>
    /// The kind of build the app runs in; ConfigService picks its config signing key by it.
    /// </summary>
    public enum BuildEnvironmentTypeId
    {
        Unknown,
        CI,
        Staging,
        Production
    }
}
