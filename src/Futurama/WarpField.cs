namespace Alsanor.Futurama
{
    /// <summary>
    /// Whether the warp fields act after the next move: input opening allows it, HandleWarpField
    /// uses it up.
    /// </summary>
    public class WarpField : IWarpField
    {
        public bool shouldWarp { get; set; }
    }
}
