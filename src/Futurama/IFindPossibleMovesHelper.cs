/*
 * Two operations on PossibleMove lists: Execute works through the passed lists with a void return,
 * and FilterUniquePossibleMoves returns a list.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IFindPossibleMovesHelper
    {
        /// <summary>
        /// A caller that omits checkAlwaysSwappable passes true, the default declared here,
        /// whatever default an implementing class declares.
        /// </summary>
        void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly, bool checkAlwaysSwappable = true);
        List<PossibleMove> FilterUniquePossibleMoves(List<PossibleMove> possibleMoves);
    }
}
