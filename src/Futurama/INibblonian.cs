/*
 * Read-only property returning a List of entities; the list itself can still be changed.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public interface INibblonian
    {
        List<Entity> items { get; }
    }
}
