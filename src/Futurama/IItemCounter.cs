/*
 * Per-type item counts, read as a dictionary or through the string indexer and changed through
 * AddItem and RemoveItem.
 */
using System.Collections.Generic;
namespace Alsanor.Futurama
{
    public interface IItemCounter
    {
        Dictionary<string, int> itemCounts { get; }
        int this[string itemType] { get; }
        void AddItem(string itemType);
        void RemoveItem(string itemType);
    }
}
