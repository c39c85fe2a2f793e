using System.Collections.Generic;

namespace Alsanor.Futurama
{
    using UnityEngine;

    /// <summary>
    /// The six item colours. A colour's code is its digit, as level files write it: Color3 has
    /// the code "3" and the id "Color3". Random has the code "?".
    /// </summary>
    public class Colors : IColors
    {
        private static readonly ColorId[] ALL_COLORS =
        {
            ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4, ColorId.Color5
        };

        private static readonly Dictionary<ColorId, string> _spriteIds = new Dictionary<ColorId, string>
        {
            { ColorId.Color0, SpriteId.BLUE_GEM },
            { ColorId.Color1, SpriteId.GREEN_GEM },
            { ColorId.Color2, SpriteId.PINK_GEM },
            { ColorId.Color3, SpriteId.LIGHTBLUE_GEM },
            { ColorId.Color4, SpriteId.RED_GEM },
            { ColorId.Color5, SpriteId.YELLOW_GEM },
            { ColorId.Random, SpriteId.RANDOM_GEM }
        };

        private static readonly Dictionary<ColorId, Color> _colors = new Dictionary<ColorId, Color>
        {
            { ColorId.Color0, new Color(0.1f, 0.3f, 1f) },
            { ColorId.Color1, new Color(0.2f, 0.8f, 0.2f) },
            { ColorId.Color2, new Color(1f, 0.4f, 0.8f) },
            { ColorId.Color3, new Color(0.4f, 0.8f, 1f) },
            { ColorId.Color4, new Color(0.9f, 0.1f, 0.1f) },
            { ColorId.Color5, new Color(1f, 0.9f, 0.1f) },
            { ColorId.Attack, FuturamaColor.ORANGE }
        };

        public IList<ColorId> allColors
        {
            get { return new List<ColorId>(ALL_COLORS); }
        }

        /// <summary>
        /// The digit of Color0 to Color5, "?" for Random, and the name for any other id.
        /// </summary>
        public string GetColorCode(ColorId id)
        {
            if (id == ColorId.Random)
            {
                return ConfigItemType.RANDOM_COLOR;
            }
            var code = id.ToString();
            return code.StartsWith("Color") ? code.Substring("Color".Length) : code;
        }

        /// <summary>
        /// The colour named "Color" plus its code, as ItemFactory asks for it ("Color3").
        /// </summary>
        public ColorId GetColorId(string colorCode)
        {
            return (ColorId)System.Enum.Parse(typeof(ColorId), colorCode);
        }

        /// <summary>
        /// The sprite of the gem of that colour; an empty string for a colour with no gem.
        /// </summary>
        public string GetSpriteId(ColorId id)
        {
            string spriteId;
            return _spriteIds.TryGetValue(id, out spriteId) ? spriteId : string.Empty;
        }

        /// <summary>
        /// White for a colour with no tint.
        /// </summary>
        public Color GetColor(ColorId id)
        {
            Color color;
            return _colors.TryGetValue(id, out color) ? color : Color.white;
        }

        /// <summary>
        /// The colours from startId up to the last one, in order.
        /// </summary>
        public IList<ColorId> GetColorIds(ColorId startId)
        {
            var colorIds = new List<ColorId>();
            foreach (var colorId in ALL_COLORS)
            {
                if (colorId >= startId)
                {
                    colorIds.Add(colorId);
                }
            }
            return colorIds;
        }
    }
}
