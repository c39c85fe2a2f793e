/*
 * Exception whose message is the caller's text followed by the index of the missing component.
 */
using System;

namespace Entitas
{
    public class EntityDoesNotHaveComponentException : Exception
    {
        public EntityDoesNotHaveComponentException(string message, int index) :
        base(message + "\nEntity does not have a component at index " + index)
        {
        }
    }
}
