using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// What HitWheelSignal carries to the wheel it hits: the wheel and the colour of the combo
    /// next to it.
    /// </summary>
    public class HitWheelData
    {
        public Entity item;
        public ColorId color;
    }
}
