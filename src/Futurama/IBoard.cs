/*
 * Describes a grid board whose cells are addressed by flat int indices, with width and height
 * given to Init. Each cell can hold one Entity per LayerId, as the per-index IDictionary<LayerId,
 * Entity> shows. Items are set, read, swapped and removed by layer and index. Neighbour lookups go
 * through int direction ids, per-cell int maps and stored neighbour index lists, and the radius
 * queries return a list of index lists. Other helpers convert indices to grid and screen
 * coordinates and search a layer for items that carry a given Entitas component id.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Entitas;
    using UnityEngine;

    public interface IBoard
    {
        int width { get; }
        int height { get; }
        int count { get; }
        int scrollOffset { get; set; }

        IList<int> allIndices { get; }
        IList<int> allIndicesByScreenPositionBottomRightToTop { get; }
        IList<int> allIndicesByScreenPositionBottomLeftToTop  { get; }

        IList<IDictionary<int, int>> neighborDirectionMap { get; set; }
        IList<IDictionary<int, int>> directionNeighborMap { get; set; }
        IList<IList<int>> neighborsIndices { get; set; }

        void Init(int w, int h);

        bool IsInvisible(int index);
        /// <summary>
        /// GetIndex turns grid x and y into the flat index that every index-based member takes.
        /// GetGridX and GetGridY read those coordinates back from an index.
        /// </summary>
        int GetIndex(int x, int y);
        void SetItemAt(LayerId layerId, Entity item, int index);
        Entity GetItemAt(LayerId layerId, int index);
        IList<Entity> GetItemsAt(int index);
        IDictionary<LayerId, Entity> GetItemLayerMap(int index);
        /// <summary>
        /// Returns the Entity that was held on that layer at the index.
        /// </summary>
        Entity RemoveItem(LayerId layerId, int index);
        Entity GetNeighbor(LayerId layerId, int index, int dir);
        int GetNeighborIndex(int index, int dir);
        IList<int> GetNeighborIndices(int index);
        IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius);
        /// <summary>
        /// This overload runs the radius query from several start indices instead of one.
        /// </summary>
        IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius);
        void SwapItems(LayerId layerId, int indexA, int indexB);
        bool AreNeighbors(int originIndex, int targetIndex);

        int GetGridX(int index);
        int GetGridY(int index);
        float GetScreenX(float x);
        /// <summary>
        /// The x argument is passed as well, so a cell's vertical screen position can depend on its
        /// column.
        /// </summary>
        float GetScreenY(float y, float x);
        float GetDistance(int indexFrom, int indexTo);
        int GetDirection(int origin, int target);
        Vector2 GetScreenPos(int index);
        List<int> FindItemIndicesWithComponent(LayerId layerId, int cid);
        int FindFirstItemIndexWithComponent(LayerId layerId, int cid);
        IEnumerable<Entity> FindItemsWithComponent(LayerId layerId, int cid);
        Entity FindFirstItemWithComponent(LayerId layerId, int cid);
        bool HasComponentAt(int index, int componentId);
        bool IsNullEntity(Entity entity);
        Entity GetFirstHitableItem(int index);
    }
}
