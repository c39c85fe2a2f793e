namespace Alsanor.Futurama
{
    /// <summary>
    /// Facebook login state.
    /// </summary>
    public enum FacebookState
    {
        LoggedOut,
        LoggingIn,
        LoggedIn
    }
}
