using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The Nibblonians on the board; the list starts empty.
    /// </summary>
    public class Nibblonian : INibblonian
    {
        public Nibblonian()
        {
            items = new List<Entity>();
        }

        public List<Entity> items { get; private set; }
    }
}
