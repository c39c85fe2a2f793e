using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// What EatItemSignal carries when the Nibblonian eats an item: the Nibblonian, the cell it
    /// eats its way into, and how long the move there takes.
    /// </summary>
    public class EatItemOptions
    {
        public Entity nibblonian;
        public int targetIndex;
        public float duration;
    }
}
