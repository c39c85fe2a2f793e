namespace Alsanor.Futurama
{
    /// <summary>
    /// Whether the viral items spread before the next move (CheckForViralSpreading decides it,
    /// HandleViralSpreading does it), and how many moves a lone viral factory has gone without
    /// spreading.
    /// </summary>
    public class ViralSpread : IViralSpread
    {
        public bool isSpreading { get; set; }
        public int movesWithoutSpread { get; set; }
    }
}
