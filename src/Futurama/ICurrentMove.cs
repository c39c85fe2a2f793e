/*
 * Holds the move in progress: origin and target indices and whether a drag has started.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface ICurrentMove
    {
        int origin { get; set; }
        int target { get; set; }
        bool dragStarted { get; set; }
    }
}
