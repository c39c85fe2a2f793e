using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Questions about the items on the board. A cell's stack is its entities on every layer.
    /// </summary>
    public class ItemHelper : IItemHelper
    {
        [Inject]
        public IBoard board { get; set; }

        /// <summary>
        /// Something in the stack blocks the cell (a blocker, a cage, a spawning field...).
        /// </summary>
        public bool IsBlocked(int index)
        {
            return StackContainsComponent(CId.Blocking, index);
        }

        /// <summary>
        /// The item can be swapped and nothing in the stack holds it in place.
        /// </summary>
        public bool IsSwappable(int index)
        {
            return board.GetItemAt(LayerId.Items, index).HasComponent(CId.Swappable)
                && !StackContainsComponent(CId.SwapBlocking, index);
        }

        /// <summary>
        /// The drop items fall out through exit fields.
        /// </summary>
        public bool IsDroppable(ItemTypeId id)
        {
            return id == ItemTypeId.Drop1 || id == ItemTypeId.Drop2 || id == ItemTypeId.Drop3;
        }

        public bool IsHitable(int index)
        {
            foreach (var item in board.GetItemsAt(index))
            {
                if (IsHitable(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The item has hitpoints and is not unhittable (as a chest, which only a key opens).
        /// </summary>
        public bool IsHitable(Entity item)
        {
            return item.HasComponent(CId.Hitpoints) && !item.HasComponent(CId.Unhittable);
        }

        /// <summary>
        /// Something in the stack blocks the cell and can be hit away.
        /// </summary>
        public bool IsDestructableBlocker(int index)
        {
            foreach (var item in board.GetItemsAt(index))
            {
                if (item.HasComponent(CId.Blocking) && IsHitable(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsBlockingShootingAndExplosion(int index)
        {
            return StackContainsComponent(CId.BlockShootingAndExplosions, index);
        }

        public bool StackContainsComponent(int componentId, int index)
        {
            return board.HasComponentAt(index, componentId);
        }

        public int AmountOnBoard(ItemTypeId id)
        {
            return GetItems(id).Count;
        }

        /// <summary>
        /// The items of that type on every layer, cell by cell.
        /// </summary>
        public List<Entity> GetItems(ItemTypeId id)
        {
            var items = new List<Entity>();
            IterateOverAllBoardItems(id, (index, item) => items.Add(item));
            return items;
        }

        /// <summary>
        /// The cell of each item of that type; a cell appears once per item.
        /// </summary>
        public List<int> GetIndices(ItemTypeId id)
        {
            var indices = new List<int>();
            IterateOverAllBoardItems(id, (index, item) => indices.Add(index));
            return indices;
        }

        public void IterateOverAllBoardItems(ItemTypeId id, System.Action<int, Entity> iterator)
        {
            IterateOverAllBoardItems((index, item) =>
            {
                if (item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == id)
                {
                    iterator(index, item);
                }
            });
        }

        /// <summary>
        /// Every entity on the board, cell by cell, without empty slots.
        /// </summary>
        public void IterateOverAllBoardItems(System.Action<int, Entity> iterator)
        {
            foreach (var index in board.allIndices)
            {
                foreach (var item in board.GetItemsAt(index))
                {
                    iterator(index, item);
                }
            }
        }
    }
}
