using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The phases of the round by type. Entering a phase stops the current one and starts the
    /// new one; Update runs the current phase. A type that was never added is entered as a phase
    /// without systems.
    /// </summary>
    public class GamePhases : IGamePhases
    {
        private readonly Dictionary<PhaseType, IPhase> _phases = new Dictionary<PhaseType, IPhase>();

        public PhaseType currentType { get; private set; }
        public IPhase currentPhase { get; private set; }

        public void Add(PhaseType type, IPhase phase)
        {
            _phases[type] = phase;
        }

        public void Enter(PhaseType type)
        {
            if (currentPhase != null)
            {
                currentPhase.Stop();
            }

            IPhase phase;
            if (!_phases.TryGetValue(type, out phase))
            {
                phase = new Phase();
                _phases[type] = phase;
            }

            currentType = type;
            currentPhase = phase;
            PhaseSystem.PhaseEntered();
            phase.Enter();
        }

        /// <summary>
        /// Does nothing before the first phase is entered.
        /// </summary>
        public void Update()
        {
            if (currentPhase != null)
            {
                currentPhase.Update();
            }
        }
    }
}
