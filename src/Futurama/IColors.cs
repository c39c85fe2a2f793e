/*
 * Converts between ColorId, color code strings, sprite ids and Unity Colors. It lists all colors
 * and returns the color ids starting from a given id.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public interface IColors
    {
        IList<ColorId> allColors { get; }

        string GetColorCode(ColorId id);

        ColorId GetColorId(string colorCode);

        string GetSpriteId(ColorId id);

        Color GetColor(ColorId id);

        IList<ColorId> GetColorIds(ColorId startId);
    }
}
