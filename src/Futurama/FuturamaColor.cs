using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The game's own named colours, used for score texts.
    /// </summary>
    public static class FuturamaColor
    {
        public static readonly Color ORANGE = new Color(1f, 0.5f, 0f, 1f);
        public static readonly Color PURPLE = new Color(0.5f, 0f, 0.5f, 1f);
    }
}
