/*
 * Holds an item's type; ItemHelper compares it to find items of one type.
 */
namespace Alsanor.Futurama
{
    public class ItemType
    {
        public ItemTypeId id;
    }
}
