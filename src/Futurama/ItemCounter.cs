using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// How many items of each type name are on the board. A name never added counts 0.
    /// </summary>
    public class ItemCounter : IItemCounter
    {
        public ItemCounter()
        {
            itemCounts = new Dictionary<string, int>();
        }

        public Dictionary<string, int> itemCounts { get; private set; }

        public int this[string itemType]
        {
            get
            {
                int count;
                return itemCounts.TryGetValue(itemType, out count) ? count : 0;
            }
        }

        public void AddItem(string itemType)
        {
            itemCounts[itemType] = this[itemType] + 1;
        }

        /// <summary>
        /// The count does not go below 0.
        /// </summary>
        public void RemoveItem(string itemType)
        {
            if (this[itemType] > 0)
            {
                itemCounts[itemType] = this[itemType] - 1;
            }
        }
    }
}
