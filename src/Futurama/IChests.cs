/*
 * Tracks chest hitpoints on the board and locked keys per ColorId. Init receives the board.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IChests
    {
        Dictionary<ColorId, int> chestHitpointsOnTheBoard { get; }
        Dictionary<ColorId, int> lockedKeys { get; }
        void Init(IBoard board);
    }
}
