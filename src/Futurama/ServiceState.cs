namespace Alsanor.Futurama
{
    /// <summary>
    /// Where an async service stands with the server's copy of its data.
    /// </summary>
    public enum ServiceState
    {
        Idle,
        WaitingForServer,
        NewDataAvailable,
        NewETagAvailable
    }
}
