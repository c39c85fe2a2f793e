using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The spy drone on a world map scene, mediated as IWorldSpyDroneView.
    /// </summary>
    public class WorldMapSpyDroneController : MediatableView, IWorldSpyDroneView
    {
    }
}
