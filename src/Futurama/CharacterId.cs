namespace Alsanor.Futurama
{
    /// <summary>
    /// Characters of the show. Default stands for no particular character. The lowercased name is
    /// the character's asset and text key, and views cast stored ints back to this type.
    /// </summary>
    public enum CharacterId
    {
        Default = 0,
        Fry
    }
}
