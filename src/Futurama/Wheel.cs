using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A colour wheel item. Its lights are the colour set for its colour count; the colours lit
    /// so far are kept in activatedColors.
    /// </summary>
    public class Wheel
    {
        /// <summary>
        /// The colours of a wheel, indexed by its colour count: a wheel of n colours uses Color0
        /// up to the n-th colour. Index 0 is the empty set.
        /// </summary>
        public static readonly ColorId[][] colorSets = new ColorId[][]
        {
            new ColorId[] { },
            new ColorId[] { ColorId.Color0 },
            new ColorId[] { ColorId.Color0, ColorId.Color1 },
            new ColorId[] { ColorId.Color0, ColorId.Color1, ColorId.Color2 },
            new ColorId[] { ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3 },
            new ColorId[] { ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4 },
            new ColorId[] { ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4, ColorId.Color5 }
        };

        public int colorCount;
        public List<ColorId> activatedColors = new List<ColorId>();

        public void Init(int colorCount)
        {
            this.colorCount = colorCount;
        }
    }
}
