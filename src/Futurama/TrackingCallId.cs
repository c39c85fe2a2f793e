namespace Alsanor.Futurama
{
    /// <summary>
    /// The kinds of tracking call. The tracking service builds one call for each.
    /// </summary>
    public enum TrackingCallId
    {
        StartOfRound,
        EndOfRound,
        Funnel,
        HardCurrencyTransaction,
        Comic,
        Ad,
        PaymentFunnel,
        Collections
    }
}
