/*
 * Describes one item movement from an origin index to a target index. It also carries the
 * duration, delay, bounce flag, easing function and whether the item's board position should be
 * updated.
 */
using Entitas;

using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class MoveItemData
    {
        #region Properties
        public Entity item              { get; set; }
        public int originIndex          { get; set; }
        public int targetIndex          { get; set; }
        public float duration           { get; set; }
        public bool shouldBounce        { get; set; }
        public EquationDelegate easing  { get; set; }
        public bool updateBoardPosition { get; set; }
        public float delay { get; set; }
        #endregion

        public MoveItemData()
        {
            // Defaults: both indices and the duration start at -1, and the delay at 0. Board
            // position updates are on, and the easing is Equations.QuadEaseIn, so callers only set
            // what differs.
            targetIndex = -1;
            originIndex = -1;

            duration = -1;
            delay = 0;

            updateBoardPosition = true;

            easing = Equations.QuadEaseIn;
        }
    }
}
