namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// Mediates the world map's spy drone. The drone needs nothing from the app, so this only
    /// keeps it registered while the map is up.
    /// </summary>
    public class WorldSpyDroneMediator : Mediator<IWorldSpyDroneView>
    {
    }
}
