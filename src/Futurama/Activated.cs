namespace Alsanor.Futurama
{
    /// <summary>
    /// Marks an item as set off. fromIndex and color name the item it was swapped with, if any.
    /// </summary>
    public class Activated
    {
        public int fromIndex;
        public ColorId color;
    }
}
