/*
 * Runs a list of animation steps one after another. Each step has a start action and a final-state
 * action, and each step reports back when it finishes. Add installs the queue's OnStepFinished
 * callback on every step, Play starts the first step, and each Next call either finishes the
 * running step or starts the following one. When a finished step has autoContinue set, the queue
 * advances on its own, and finishing the last step marks the whole queue Finished. Finish and
 * Clear swap step callbacks for no-ops, so stopping early does not cascade into further steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AnimationQueue
    {
        public enum State
        {
            Idle, Running, Finished
        }

        public interface IStep
        {
            bool autoContinue { get; }

            State state { get; }

            /// <summary>
            /// Set-only, so the queue can install, replace and mute a step's completion callback
            /// without reading it.
            /// </summary>
            Action<Step> onFinished { set; }

            void Start();
            void Finish();
        }

        public class Step : IStep
        {
            public Step()
            {
                // No-op defaults let Start and Finish invoke the delegates without null checks.
                animation = () =>
                {
                };
                animationFinalState = () =>
                {
                };
                onFinished = (o)=>{};
            }

            public Action<Step> onFinished { get; set; }

            public State state { get; private set; }

            public bool autoContinue { get; set; }

            public Action animation { get; set; }

            public Action animationFinalState { get; set; }

            public void Start()
            {
                animation();
                state = State.Running;
            }

            public void Finish()
            {
                animationFinalState();
                state = State.Finished;
                // Called last, after state is Finished. A queue callback that calls Next then sees
                // this step as done and advances instead of finishing it again.
                onFinished(this);
            }
        }

        private List<IStep> _queue = new List<IStep>();
        private int _currentIndex;
        private State _state;

        public IStep currentStep
        {
            get
            {
                // Returns null unless the queue is running, so Next and Finish only dereference it
                // inside a Running check.
                if (_state == State.Running)
                {
                    return _queue[_currentIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        public State state
        {
            get
            {
                return _state;
            }
        }

        public void Play()
        {
            // A Finished queue can be replayed: it restarts at index 0 and calls Start again on
            // the first step.
            if (_queue.Count > 0 && _state != State.Running)
            {
                _currentIndex = 0;
                _queue[0].Start();
                _state = State.Running;
            }
        }

        public void Finish()
        {
            if (_state == State.Running)
            {
                // Muting the callback stops OnStepFinished from auto-advancing into the next step.
                // The callback is restored before the state changes, because currentStep returns
                // null once the queue is no longer Running.
                currentStep.onFinished = s=> { };
                currentStep.Finish();
                currentStep.onFinished = OnStepFinished;
                _state = State.Finished;
            }
        }

        public void Clear()
        {
            foreach (IStep step in _queue)
            {
                step.onFinished = s=> { };
            }
            
            _queue.Clear();
            _currentIndex = 0;
            _state = State.Idle;
        }

        public void Add(IStep newStep)
        {
            newStep.onFinished = OnStepFinished;
            _queue.Add(newStep);
        }

        public void Next()
        {
            if (_state == State.Running)
            {
                // With three steps and no autoContinue, Play starts step 0, Next finishes it, the
                // next Next starts step 1, and so on. Finishing step 2 marks the queue Finished
                // through OnStepFinished.
                if (currentStep.state == State.Running)
                {
                    currentStep.Finish();
                }
                else if (_currentIndex < _queue.Count - 1)
                {
                    _currentIndex++;
                    _queue[_currentIndex].Start();
                }
                else
                {
                    _state = State.Finished;
                }
            }
        }

        private void OnStepFinished(Step currentStep)
        {
            // Goes by the queue's current index, not the step passed in. For an autoContinue step,
            // Next sees that step Finished and starts the following one.
            if (_currentIndex == _queue.Count - 1)
            {
                _state = State.Finished;
            }
            else if (currentStep.autoContinue)
            {
                Next();
            }
        }
    }
}
