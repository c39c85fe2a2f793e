using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One phase of a round: the systems that run, in the order they were added, on every Update
    /// while the phase is running. GamePhases starts a phase when it is entered and stops it when
    /// another is entered.
    /// </summary>
    public class Phase : IPhase
    {
        private readonly List<IFuturamaSystem> _systems = new List<IFuturamaSystem>();

        public bool isRunning { get; private set; }

        public void Enter()
        {
            Start();
        }

        public void Start()
        {
            isRunning = true;
        }

        public IPhase Add(IFuturamaSystem system)
        {
            _systems.Add(system);
            return this;
        }

        /// <summary>
        /// Stops running as soon as a system stops or finishes the phase.
        /// </summary>
        public void Update()
        {
            foreach (var system in _systems)
            {
                if (!isRunning)
                {
                    return;
                }
                system.Execute();
            }
        }

        public void Stop()
        {
            isRunning = false;
        }

        public void Finish()
        {
            Stop();
        }
    }
}
