using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The spy drone that flies over the world map. Its mediator asks nothing of it beyond being
    /// mediated.
    /// </summary>
    public interface IWorldSpyDroneView : IMediatableView
    {
    }
}
