using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The chests and keys on the board, by colour: the hitpoints the chests of each colour have
    /// left, and the keys of each colour still waiting to be collected. Init counts them anew.
    /// </summary>
    public class Chests : IChests
    {
        public Chests()
        {
            chestHitpointsOnTheBoard = new Dictionary<ColorId, int>();
            lockedKeys = new Dictionary<ColorId, int>();
        }

        public Dictionary<ColorId, int> chestHitpointsOnTheBoard { get; private set; }
        public Dictionary<ColorId, int> lockedKeys { get; private set; }

        public void Init(IBoard board)
        {
            chestHitpointsOnTheBoard.Clear();
            lockedKeys.Clear();
            foreach (var index in board.allIndices)
            {
                var chest = board.GetItemAt(LayerId.Covers, index);
                if (chest.HasComponent(CId.Unlockable) && chest.HasComponent(CId.ItemColor) && chest.HasComponent(CId.Hitpoints))
                {
                    Add(chestHitpointsOnTheBoard, chest.GetComponent<ItemColor>(CId.ItemColor).id, chest.GetComponent<Hitpoints>(CId.Hitpoints).amount);
                }

                var key = board.GetItemAt(LayerId.Items, index);
                if (key.HasComponent(CId.Unlocking) && key.HasComponent(CId.ItemColor))
                {
                    Add(lockedKeys, key.GetComponent<ItemColor>(CId.ItemColor).id, 1);
                }
            }
        }

        private static void Add(Dictionary<ColorId, int> counts, ColorId color, int amount)
        {
            int count;
            counts.TryGetValue(color, out count);
            counts[color] = count + amount;
        }
    }
}
