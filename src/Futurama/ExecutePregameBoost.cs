using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Applies the pregame boost HandlePregameBoosts took last, then prepares the next move,
    /// which applies the next boost or opens input. The precharge fills the companion; the
    /// super drone turns three random normal gems into a bullet, a bomb and a rainbow, and the
    /// Rainbow Days event one into a rainbow.
    /// </summary>
    public class ExecutePregameBoost : Command
    {
        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public PrepareNextMoveSignal prepareNextMove { get; set; }

        public override void Execute()
        {
            BoostType type = pregameBoost.executedBoosts[pregameBoost.executedBoosts.Count - 1];

            switch (type)
            {
                case BoostType.PrechargeCompanion:
                    companion.ChargeToFull();
                    break;
                case BoostType.SuperDroneBulletBombRainbow:
                    DeliverSpecials(itemFactory.InitBullet, itemFactory.InitBomb, itemFactory.InitRainbow);
                    break;
                case BoostType.RainbowDaysEvent:
                    DeliverSpecials(itemFactory.InitRainbow);
                    break;
            }

            prepareNextMove.Dispatch();
        }

        private void DeliverSpecials(params System.Action<Entity, int>[] specials)
        {
            IList<int> candidates = itemHelper.GetIndices(ItemTypeId.Normal);
            candidates.Shuffle();

            for (int i = 0; i < specials.Length && candidates.Count > 0; i++)
            {
                int index = candidates.Pop();
                specials[i](board.GetItemAt(LayerId.Items, index), index);
            }
        }
    }
}
