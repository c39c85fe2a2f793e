namespace Alsanor.Futurama
{
    /// <summary>
    /// Sign-in state of the SBS back end. Network syncs wait for Authenticated.
    /// </summary>
    public enum AuthState
    {
        NotAuthenticated,
        Authenticating,
        Authenticated
    }
}
