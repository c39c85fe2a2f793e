namespace Alsanor.Futurama
{
    /// <summary>
    /// The component ids to add back to the item. The id this sits under (ReloadingAfterSwap or
    /// ReloadingBeforeHandleItem) says when.
    /// </summary>
    public class Reloadable
    {
        public int[] componentIdsToReload;
    }
}
