using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The pregame boosts of the next round. The start screen activates them; at round start each
    /// is moved to executedBoosts when it is applied, and the executed ones are deducted from the
    /// user on the first move or when the round ends.
    /// </summary>
    public class PregameBoost : IPregameBoost
    {
        public List<BoostType> activatedBoosts { get; set; }
        public List<BoostType> executedBoosts { get; set; }
        public List<MoveItemData> moveItemData { get; set; }
        public System.Action executeBoostAction { get; set; }

        public PregameBoost()
        {
            activatedBoosts = new List<BoostType>();
            executedBoosts = new List<BoostType>();
            moveItemData = new List<MoveItemData>();
        }

        public void Reset()
        {
            activatedBoosts.Clear();
            executedBoosts.Clear();
            moveItemData.Clear();
            executeBoostAction = null;
        }
    }
}
