using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The colour of the score text shown when the item scores.
    /// </summary>
    public class ScoreColor
    {
        public Color color;
    }
}
