/*
 * Board queries by index, entity or ItemTypeId: flags for blocked, swappable, droppable and
 * hitable items and for blockers, component presence in an index's stack, and counts, lists,
 * indices or iteration over matching items.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public interface IItemHelper
    {
        bool IsBlocked(int index);
		bool IsSwappable(int index);
		bool IsDroppable(ItemTypeId id);
        bool IsHitable(int index);
		bool IsHitable(Entity item);
        bool IsDestructableBlocker(int index);
        bool IsBlockingShootingAndExplosion(int index);

        bool StackContainsComponent(int componentId, int index);
		int AmountOnBoard(ItemTypeId id);
        List<Entity> GetItems(ItemTypeId id);
        List<int> GetIndices(ItemTypeId id);
        /// <summary>
        /// The iterator receives an int and the entity for each visited item; the overload without
        /// an ItemTypeId takes no type filter.
        /// </summary>
        void IterateOverAllBoardItems(ItemTypeId id, System.Action<int, Entity> iterator);
        void IterateOverAllBoardItems(System.Action<int, Entity> iterator);
    }
}
