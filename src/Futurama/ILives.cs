/*
 * Read-only life settings: the maximum count and the refill time in seconds.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public interface ILives
    {
        int maxLives { get; }
        int livesRefillTimeSeconds { get;}
    }
}
