/*
 * Declares per-round counters of collected items, kept both by item type and by color, with
 * methods that add to them and look them up.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IRoundStats
    {
        IDictionary<ColorId, Int32> colorsCollected
        {
            get;
        }

        IDictionary<ItemTypeId, Int32> typesCollected
        {
            get;
        }

        void AddCollectedItems( ItemTypeId type, Int32 num = 1 );
        void AddCollectedColors( ColorId color, Int32 num = 1 );

        Int32 GetAmountCollected( ItemTypeId type );
        Int32 GetAmountCollected( ColorId color );
        /// <summary>
        /// This overload takes a list of colors and returns a single count for all of them.
        /// </summary>
        Int32 GetAmountCollected( IList<ColorId> colors );
    }
}
