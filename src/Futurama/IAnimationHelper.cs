/*
 * Registers a delayed animation for one index, the indices it affects, and two delay values.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using System.Collections.Generic;

    public interface IAnimationHelper
    {
        void AddDelayedAnimation(int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0f);
    }
}
