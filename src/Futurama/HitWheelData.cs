namespace Alsanor.Futurama
{
    /// <summary>
    /// What HitWheelSignal carries to the wheel it hits.
    /// </summary>
    public class HitWheelData
    {
    }
}
