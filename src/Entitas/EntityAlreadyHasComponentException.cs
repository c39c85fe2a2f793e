/*
 * Exception whose message is the caller's text followed by the index of the component the entity
 * already has.
 */
using System;

namespace Entitas
{
    public class EntityAlreadyHasComponentException : Exception
    {
        public EntityAlreadyHasComponentException(string message, int index) :
        base(message + "\nEntity already has a component at index " + index)
        {
        }
    }
}
