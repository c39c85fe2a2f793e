namespace Alsanor.Futurama
{
    /// <summary>
    /// How an activated companion picks its target. Auto needs no tap on the board.
    /// </summary>
    public enum CompanionInputType
    {
        Auto
    }
}
