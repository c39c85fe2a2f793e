/*
 * Flags whether climbers should climb and lists the climber entities that reached the top.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IClimber
    {
        bool shouldClimb { get;set; }
        IList<Entity> climbersReachedTop { get; }
    }
}
