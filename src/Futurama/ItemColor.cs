/*
 * Holds an item's colour; InitRandomColors swaps ColorId.Random for a round colour.
 */
namespace Alsanor.Futurama
{
    public class ItemColor
    {
        public ColorId id;
    }
}
