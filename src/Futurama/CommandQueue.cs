/*
 * Holds deferred actions in first-in, first-out order. Callers Add actions and run them one at a
 * time with ExecuteNext, which does nothing when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Strange.Extensions.Command.Api;
using Strange.Extensions.Command.Impl;
using System;

namespace Alsanor.Futurama
{
   public class CommandQueue : ICommandQueue
    {
        private Queue<Action>  _queue = new Queue<Action>();

        public CommandQueue()
        {		
        }  

        public void Add(Action commandCall)
        {
            _queue.Enqueue(commandCall);
        }
        public bool HasNext()
        {
            return _queue.Count > 0;
        }

        public void ExecuteNext()
        {
            if( HasNext() )
            {
                Action commandCall = _queue.Dequeue();
                // The action is dequeued before it is invoked, so an action that adds to the queue
                // appends behind the remaining ones.
                commandCall.Invoke();
            }
        }
    }
}
