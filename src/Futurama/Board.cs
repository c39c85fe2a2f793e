namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    using Entitas;
    using UnityEngine;

    /// <summary>
    /// The hexagonal board: width columns by height rows, index = y * width + x, row 0 at the
    /// top. Columns stand upright, so NORTH and SOUTH stay in the column, and every odd column
    /// sits half a cell lower than the even ones (GetScreenY). Each cell holds one entity per
    /// layer (Fields, Items, Covers, Tutorial); an empty slot holds the board's null entity, an
    /// entity without components that IsNullEntity recognises. The neighbour maps start empty
    /// and are filled by InitNeighborMap; the neighbour queries read them.
    /// </summary>
    public class Board : IBoard
    {
        /// <summary>
        /// Screen distance between two column centres and between two rows.
        /// </summary>
        private const float COLUMN_DISTANCE = 0.866f;
        private const float ROW_DISTANCE = 1f;

        private static readonly LayerId[] LAYERS = { LayerId.Fields, LayerId.Items, LayerId.Covers, LayerId.Tutorial };

        /// <summary>
        /// The layers from the top down, as a hit reaches them.
        /// </summary>
        private static readonly LayerId[] LAYERS_TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

        private readonly Entity _nullEntity = new Entity();
        private List<IDictionary<LayerId, Entity>> _cells = new List<IDictionary<LayerId, Entity>>();

        public int width { get; private set; }
        public int height { get; private set; }

        public int count
        {
            get { return width * height; }
        }

        public int scrollOffset { get; set; }

        public IList<int> allIndices { get; private set; }
        public IList<int> allIndicesByScreenPositionBottomRightToTop { get; private set; }
        public IList<int> allIndicesByScreenPositionBottomLeftToTop { get; private set; }

        /// <summary>
        /// Per cell: neighbour index to direction.
        /// </summary>
        public IList<IDictionary<int, int>> neighborDirectionMap { get; set; }
        /// <summary>
        /// Per cell: direction to neighbour index.
        /// </summary>
        public IList<IDictionary<int, int>> directionNeighborMap { get; set; }
        /// <summary>
        /// Per cell: the indices of its neighbours on the board.
        /// </summary>
        public IList<IList<int>> neighborsIndices { get; set; }

        public Board()
        {
            Init(0, 0);
        }

        public void Init(int w, int h)
        {
            width = w;
            height = h;

            _cells = new List<IDictionary<LayerId, Entity>>();
            allIndices = new List<int>();
            neighborDirectionMap = new List<IDictionary<int, int>>();
            directionNeighborMap = new List<IDictionary<int, int>>();
            neighborsIndices = new List<IList<int>>();
            for (int i = 0; i < count; i++)
            {
                var layers = new Dictionary<LayerId, Entity>();
                foreach (var layerId in LAYERS)
                {
                    layers[layerId] = _nullEntity;
                }
                _cells.Add(layers);
                allIndices.Add(i);
                neighborDirectionMap.Add(new Dictionary<int, int>());
                directionNeighborMap.Add(new Dictionary<int, int>());
                neighborsIndices.Add(new List<int>());
            }

            var bottomLeftToTop = new List<int>(allIndices);
            bottomLeftToTop.Sort((a, b) => CompareScreenPositions(a, b, true));
            allIndicesByScreenPositionBottomLeftToTop = bottomLeftToTop;

            var bottomRightToTop = new List<int>(allIndices);
            bottomRightToTop.Sort((a, b) => CompareScreenPositions(a, b, false));
            allIndicesByScreenPositionBottomRightToTop = bottomRightToTop;
        }

        /// <summary>
        /// A cell is invisible when its field is.
        /// </summary>
        public bool IsInvisible(int index)
        {
            return GetItemAt(LayerId.Fields, index).HasComponent(CId.Invisible);
        }

        public int GetIndex(int x, int y)
        {
            return y * width + x;
        }

        /// <summary>
        /// Puts the entity into the slot and, when it has a BoardPosition, points that at the slot.
        /// </summary>
        public void SetItemAt(LayerId layerId, Entity item, int index)
        {
            _cells[index][layerId] = item;
            if (item.HasComponent(CId.BoardPosition))
            {
                var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
                position.layerId = layerId;
                position.index = index;
            }
        }

        /// <summary>
        /// The null entity when the slot is empty.
        /// </summary>
        public Entity GetItemAt(LayerId layerId, int index)
        {
            Entity item;
            return _cells[index].TryGetValue(layerId, out item) ? item : _nullEntity;
        }

        /// <summary>
        /// The entities of the cell, from the fields up, without empty slots.
        /// </summary>
        public IList<Entity> GetItemsAt(int index)
        {
            var items = new List<Entity>();
            foreach (var item in _cells[index].Values)
            {
                if (!IsNullEntity(item))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        public IDictionary<LayerId, Entity> GetItemLayerMap(int index)
        {
            return _cells[index];
        }

        /// <summary>
        /// Empties the slot and returns what it held.
        /// </summary>
        public Entity RemoveItem(LayerId layerId, int index)
        {
            var item = GetItemAt(layerId, index);
            _cells[index][layerId] = _nullEntity;
            return item;
        }

        /// <summary>
        /// Null when there is no cell in that direction.
        /// </summary>
        public Entity GetNeighbor(LayerId layerId, int index, int dir)
        {
            var neighborIndex = GetNeighborIndex(index, dir);
            return neighborIndex < 0 ? null : GetItemAt(layerId, neighborIndex);
        }

        /// <summary>
        /// -1 when there is no cell in that direction.
        /// </summary>
        public int GetNeighborIndex(int index, int dir)
        {
            int neighborIndex;
            return directionNeighborMap[index].TryGetValue(dir, out neighborIndex) ? neighborIndex : -1;
        }

        public IList<int> GetNeighborIndices(int index)
        {
            return neighborsIndices[index];
        }

        public IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius)
        {
            return GetNeighborIndicesInRadius(new List<int> { startIndex }, radius);
        }

        /// <summary>
        /// The rings around the start cells: entry 0 holds the cells one step away, entry 1 those
        /// two steps away, and so on up to radius steps. The start cells are in no ring, and the
        /// rings end early when the board has no more cells.
        /// </summary>
        public IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius)
        {
            var rings = new List<IList<int>>();
            var visited = new HashSet<int>(startIndices);
            IList<int> current = startIndices;
            for (int step = 0; step < radius; step++)
            {
                var ring = new List<int>();
                foreach (var index in current)
                {
                    foreach (var neighbor in GetNeighborIndices(index))
                    {
                        if (visited.Add(neighbor))
                        {
                            ring.Add(neighbor);
                        }
                    }
                }
                if (ring.Count == 0)
                {
                    break;
                }
                rings.Add(ring);
                current = ring;
            }
            return rings;
        }

        public void SwapItems(LayerId layerId, int indexA, int indexB)
        {
            var itemA = GetItemAt(layerId, indexA);
            var itemB = GetItemAt(layerId, indexB);
            SetItemAt(layerId, itemB, indexA);
            SetItemAt(layerId, itemA, indexB);
        }

        public bool AreNeighbors(int originIndex, int targetIndex)
        {
            return GetNeighborIndices(originIndex).Contains(targetIndex);
        }

        public int GetGridX(int index)
        {
            return index % width;
        }

        public int GetGridY(int index)
        {
            return index / width;
        }

        /// <summary>
        /// The board is centred on 0, 0.
        /// </summary>
        public float GetScreenX(float x)
        {
            return (x - (width - 1) / 2f) * COLUMN_DISTANCE;
        }

        /// <summary>
        /// Screen y grows upwards, so row 0 is the highest; odd columns are half a row lower.
        /// </summary>
        public float GetScreenY(float y, float x)
        {
            var columnOffset = ((int)x % 2 != 0) ? 0.5f : 0f;
            return ((height - 1) / 2f - y - columnOffset) * ROW_DISTANCE;
        }

        /// <summary>
        /// The distance between the two cells on screen.
        /// </summary>
        public float GetDistance(int indexFrom, int indexTo)
        {
            var from = GetScreenPos(indexFrom);
            var to = GetScreenPos(indexTo);
            var dx = to.x - from.x;
            var dy = to.y - from.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The direction from origin to its neighbour target, or -1 when they are no neighbours.
        /// </summary>
        public int GetDirection(int origin, int target)
        {
            int direction;
            return neighborDirectionMap[origin].TryGetValue(target, out direction) ? direction : -1;
        }

        public Vector2 GetScreenPos(int index)
        {
            var x = GetGridX(index);
            return new Vector2(GetScreenX(x), GetScreenY(GetGridY(index), x));
        }

        public List<int> FindItemIndicesWithComponent(LayerId layerId, int cid)
        {
            var indices = new List<int>();
            foreach (var index in allIndices)
            {
                if (GetItemAt(layerId, index).HasComponent(cid))
                {
                    indices.Add(index);
                }
            }
            return indices;
        }

        /// <summary>
        /// -1 when no item on the layer has the component.
        /// </summary>
        public int FindFirstItemIndexWithComponent(LayerId layerId, int cid)
        {
            foreach (var index in allIndices)
            {
                if (GetItemAt(layerId, index).HasComponent(cid))
                {
                    return index;
                }
            }
            return -1;
        }

        public IEnumerable<Entity> FindItemsWithComponent(LayerId layerId, int cid)
        {
            var items = new List<Entity>();
            foreach (var index in FindItemIndicesWithComponent(layerId, cid))
            {
                items.Add(GetItemAt(layerId, index));
            }
            return items;
        }

        /// <summary>
        /// Null when no item on the layer has the component.
        /// </summary>
        public Entity FindFirstItemWithComponent(LayerId layerId, int cid)
        {
            var index = FindFirstItemIndexWithComponent(layerId, cid);
            return index < 0 ? null : GetItemAt(layerId, index);
        }

        public bool HasComponentAt(int index, int componentId)
        {
            foreach (var item in _cells[index].Values)
            {
                if (item.HasComponent(componentId))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNullEntity(Entity entity)
        {
            return entity == _nullEntity;
        }

        /// <summary>
        /// The topmost of cover, item and field that has hitpoints and is not unhittable; null
        /// when none is.
        /// </summary>
        public Entity GetFirstHitableItem(int index)
        {
            foreach (var layerId in LAYERS_TOP_DOWN)
            {
                var item = GetItemAt(layerId, index);
                if (item.HasComponent(CId.Hitpoints) && !item.HasComponent(CId.Unhittable))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Lower cells first; on the same height the left one first, or the right one.
        /// </summary>
        private int CompareScreenPositions(int a, int b, bool leftFirst)
        {
            var posA = GetScreenPos(a);
            var posB = GetScreenPos(b);
            if (posA.y != posB.y)
            {
                return posA.y.CompareTo(posB.y);
            }
            return leftFirst ? posA.x.CompareTo(posB.x) : posB.x.CompareTo(posA.x);
        }
    }
}
