/*
 * Keeps running counts in two dictionaries, one keyed by colour and one by item type, both created
 * empty by the constructor. Each add reads the current count through the matching
 * GetAmountCollected overload, which gives 0 for an unseen key, and writes back the sum.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// What the player collected this round, by colour and by item type.
    /// </summary>
    public class RoundStats : IRoundStats
    {
        public RoundStats()
        {
            colorsCollected = new Dictionary<ColorId, Int32>();
            typesCollected = new Dictionary<ItemTypeId, Int32>();
        }

        public IDictionary<ColorId, Int32> colorsCollected { get; private set; }
        public IDictionary<ItemTypeId, Int32> typesCollected { get; private set; }

        public void AddCollectedItems(ItemTypeId type, Int32 num = 1)
        {
            // For example, adding num 3 and then 2 for one type stores 3 and then 5.
            typesCollected[type] = GetAmountCollected(type) + num;
        }

        public void AddCollectedColors(ColorId color, Int32 num = 1)
        {
            colorsCollected[color] = GetAmountCollected(color) + num;
        }

        public Int32 GetAmountCollected(ItemTypeId type)
        {
            Int32 amount;
            return typesCollected.TryGetValue(type, out amount) ? amount : 0;
        }

        public Int32 GetAmountCollected(ColorId color)
        {
            Int32 amount;
            return colorsCollected.TryGetValue(color, out amount) ? amount : 0;
        }

        /// <summary>
        /// The sum over the colours.
        /// </summary>
        public Int32 GetAmountCollected(IList<ColorId> colors)
        {
            Int32 amount = 0;
            foreach (var color in colors)
            {
                // A colour listed twice counts twice, and an empty list gives 0.
                amount += GetAmountCollected(color);
            }
            return amount;
        }
    }
}
