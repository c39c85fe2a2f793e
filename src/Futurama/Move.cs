namespace Alsanor.Futurama
{
    /// <summary>
    /// A possible swap, held by PossibleMove.
    /// </summary>
    public class Move
    {
    }
}
