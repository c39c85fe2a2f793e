namespace Alsanor.Futurama
{
    /// <summary>
    /// The companion a level brings. None means the level has no companion.
    /// </summary>
    public enum CompanionTypeId
    {
        None,
        ColorChanger,
        ColorCollect,
        ColorBucket,
        ColumnBurster,
        Default,
        InkNeighbors,
        InkSplash,
        InstaBomb,
        Magneto,
        Nibblonian
    }
}
