/*
 * Phase registry: Add pairs a PhaseType with an IPhase, Enter selects one by type, Update runs,
 * and currentType and currentPhase report the selection.
 */
using Entitas; 

namespace Alsanor.Futurama
{
    public interface IGamePhases
    {
        PhaseType currentType { get; }
        IPhase currentPhase { get; }
        void Add(PhaseType type, IPhase phase);
        void Enter(PhaseType type);
        void Update();
    }
}
