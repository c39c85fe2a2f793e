/*
 * Pre-game boost state: activated and executed boost lists, move item data, an execute action and
 * Reset.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IPregameBoost
    {
        List<BoostType> activatedBoosts { get; set; }
        List<BoostType> executedBoosts { get; set; }
        List<MoveItemData> moveItemData { get; set; }
        System.Action executeBoostAction { get; set; }
        void Reset();
    }
}
