/*
 * Unique Entitas hint component holding the suggested moves, the hinted item entities and the
 * index of the currently hinted move.
 */
using Entitas;
using Entitas.CodeGenerator;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    [SingleEntity, Unique]
    public interface IHint
    {
        IList<PossibleMove> suggestedMoves { get; set; }
        IList<Entity> hintedItems { get; set; }
        int currentHintedMoveIndex { get; set; }
    }
}
