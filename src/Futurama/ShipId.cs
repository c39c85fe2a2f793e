namespace Alsanor.Futurama
{
    /// <summary>
    /// Ship skins. Saved and parsed by name, so the names must not change. Default is the skin
    /// every user owns.
    /// </summary>
    public enum ShipId
    {
        Default,
        HotRod
    }
}
