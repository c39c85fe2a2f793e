/*
 * Holds a winning condition as a set of colors plus an amount.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ColorWinningCondition
    {
        #region Properties
        public IList<ColorId> colors { get; set; }
        public int amount { get; set; }
        #endregion
    }
}
