namespace Alsanor.Futurama
{
    /// <summary>
    /// A character's facial expression on the round end screens.
    /// </summary>
    public enum CharacterExpression
    {
    }
}
