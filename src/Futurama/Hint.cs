using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The moves that can be suggested to the player and the items currently shown as a hint;
    /// both lists start empty.
    /// </summary>
    public class Hint : IHint
    {
        public Hint()
        {
            suggestedMoves = new List<PossibleMove>();
            hintedItems = new List<Entity>();
        }

        public IList<PossibleMove> suggestedMoves { get; set; }
        public IList<Entity> hintedItems { get; set; }
        public int currentHintedMoveIndex { get; set; }
    }
}
