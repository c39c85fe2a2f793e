/*
 * Pairs a move with the combos it would produce. The constructor creates an empty combo list and a
 * new Move, so neither starts out null.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class PossibleMove
    {
        #region Properties
        public Move move                {get; set;}
        public IList<Combo> resultingCombos                 {get; set;}
        #endregion

        public PossibleMove()
        {
            resultingCombos = new List<Combo>();
            move = new Move();
        }
    }
}
