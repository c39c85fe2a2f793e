/*
 * One Execute call over a Combo list, an index list and a quitEarly flag; with a void return, any
 * result must come back through those lists or other state.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IFindCombosHelper
    {
        void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly);
    }
}
