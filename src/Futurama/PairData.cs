/*
 * Pairs an origin and a target board index. BoardMediator dispatches one for each new drag target.
 */
namespace Alsanor.Futurama
{
    public class PairData
    {
        #region Properties
        public int originIndex { get; set; }
        public int targetIndex { get; set; }
        #endregion

        public PairData(int origin, int target)
        {
            originIndex = origin;
            targetIndex = target;
        }
    }
}
