/*
 * Pulls every swappable item of the activated item's color onto magnetic cells grouped around the
 * activated cell. MoveItems counts those items and grows a breadth-first region of swappable
 * magnetic cells from the activated cell up to that count. If the region is too small, more
 * regions are started from magnetic cells found in outward groups. Cells that already hold such an
 * item are dropped from both lists. Each remaining item is then paired in order with a
 * destination: the destination's item is removed and scored, the colored item animates into that
 * cell, and an empty item fills the cell it left. Finally the move origin and target are set to
 * the activated cell and the RenderMagneto phase is entered.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class ActivateMagnetoCompanion : ActivateCompanion
    {

        [Inject]
        public ISettings settings {
            get;
            set;
        }

        [Inject]
        public IEntityCache repo {
            get;
            set;
        }

        [Inject]
        public ICurrentMove currentMove {
            get;
            set;
        }

        [Inject]
        public MoveItemToSignal moveItemTo {
            get;
            set;
        }

        [Inject]
        public IItemFactory itemFactory {
            get;
            set;
        }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem
        {
            get;
            set;
        }

        public override void Execute()
        {
            if (itemHelper.IsSwappable(activatedIndex))
            {
                var colorId = GetColorId(activatedIndex);
                // A colorless swappable item leaves the companion unused.
                if (colorId != ColorId.None)
                {
                    MoveItems(colorId);

                    currentMove.target = currentMove.origin = activatedIndex;
                    ActivatedCompanion();
                    phases.Enter(PhaseType.RenderMagneto);
                }
            }
        }
        private void MoveItems(ColorId colorId)
        {
            IList<int> magneticIndices = CollectMagneticIndices(colorId);
            // The activated item counts too, since it is swappable and has this color.
            int maxCount = magneticIndices.Count;

            List<int> usableIndices = new List<int>();
            FindUsableIndices(maxCount, activatedIndex, usableIndices);

            // For example, with 5 items of the color and a first region of only 3 cells, extra
            // seeds are searched.
            if (usableIndices.Count < maxCount)
            {
                var overflowNeighbors = GetOverflowNeighbors(maxCount,activatedIndex, usableIndices);
                // Each unused seed starts its own region. The loop ends once the count is reached
                // or the seeds run out, so there can be fewer destinations than items.
                while (usableIndices.Count < maxCount && overflowNeighbors.Count>0)
                {
                    int seed = overflowNeighbors.Dequeue();
                    if (!usableIndices.Contains(seed))
                    {
                        FindUsableIndices(maxCount, seed, usableIndices);
                    }
                }
            }
                
            // The activated cell is in both lists, so it is always dropped and the activated item
            // stays put. The same applies to any item that already stands on a destination.
            RemoveUsableMagnetics(usableIndices, magneticIndices);
            // usableIndices never outgrows magneticIndices, because both lose one entry per
            // removal and the searches stop at maxCount. Items with no paired destination are not
            // moved.
            for (int i = 0; i < usableIndices.Count; i++)
            {
                MoveMagneticItem(magneticIndices[i], usableIndices[i]);
            }
        }

        private void RemoveUsableMagnetics(IList<int> usableIndices, IList<int> magneticIndices)
        {
            // Going backwards keeps the remaining positions valid after each removal. Entries are
            // unique, so Remove deletes exactly position i.
            for (int i=usableIndices.Count-1;i>=0;i--)
            {
                var destination = usableIndices[i];
                if (magneticIndices.Contains(destination))
                {
                    magneticIndices.Remove(destination);
                    usableIndices.Remove(destination);
                }
            }
        }

        private void FindUsableIndices(int maxCount, int startIndex, IList<int> usableIndices)
        {
            // The start cell is added without any check. For the first call that is the activated
            // cell, which need not be magnetic.
            usableIndices.Add(startIndex);
            Queue<int> queque = new Queue<int>();
            queque.Enqueue(startIndex);

            // Breadth-first search. The break below leaves the neighbor loop once maxCount is hit,
            // and the while condition then ends the search.
            while (queque.Count > 0 && usableIndices.Count < maxCount)
            {
                int currentIndex = queque.Dequeue();
                IList<int> indicies = board.GetNeighborIndices(currentIndex);
                foreach (var index in indicies)
                {
                    if ( itemHelper.IsSwappable(index) && IsMagnetic(index) && !usableIndices.Contains(index))
                    {
                        usableIndices.Add(index);
                        if (usableIndices.Count == maxCount)
                        {
                            break;
                        }
                        queque.Enqueue(index);
                    }
                }
            }
        }

        private Queue<int> GetOverflowNeighbors(int amount, int startIndex, IList<int> usableIndices)
        {
            Queue<int> overflowNeighbors = new Queue<int>();
            // Walks the groups returned for an unbounded radius in order and gathers up to amount
            // swappable magnetic cells that are not already used. amount is the full item count,
            // not the shortfall.
            IList<IList<int>> indices = board.GetNeighborIndicesInRadius(startIndex, int.MaxValue);
            for (int i = 0; i < indices.Count; ++i) {
                IList<int> circle = indices[i];
                for (int j = 0; j < circle.Count; ++j) {
                    int index = circle[j];

                    if (itemHelper.IsSwappable(index) && IsMagnetic(index) && !usableIndices.Contains(index)) {
                        overflowNeighbors.Enqueue(index);
                        if (overflowNeighbors.Count >= amount) {
                            return overflowNeighbors;
                        }
                    }
                }
            }
            return overflowNeighbors;
        }

        private void MoveMagneticItem(int magneticIndex, int neighborIndex)
        {
            Entity neighbor = board.GetItemAt(LayerId.Items, neighborIndex);
            // The destination's current item is removed with its view and without a replacement,
            // before the colored item moves in.
            removeAndScoreItem.Dispatch(neighbor, new RemoveAndScoreItem.Options() {removeView = true, spawnItem = false});
            
            Entity magnetic = board.GetItemAt(LayerId.Items, magneticIndex);
            MoveItemData moveItemData = new MoveItemData() {
                duration = settings.view.magnetoCompanionAnimationDuration,
                item = magnetic,
                targetIndex = neighborIndex,
                easing = Alsanor.Utils.Equations.CircEaseIn
            };
            moveItemTo.Dispatch(moveItemData);

            // The vacated source cell gets a new empty item in the Items layer.
            var empty = repo.CreateEntity();
            itemFactory.InitEmptyItem(empty, magneticIndex, LayerId.Items);
            board.SetItemAt(LayerId.Items, empty, magneticIndex);
        }

        private IList<int> CollectMagneticIndices(ColorId colorId)
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                if (itemHelper.IsSwappable(i))
                {
                    if (GetColorId(i) == colorId)
                    {
                        indices.Add(i);
                    }
                }
            }

            return indices;
        }

        private bool IsMagnetic(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            return item.HasComponent(CId.Magnetic);
        }

        private ColorId GetColorId(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            ColorId colorId = ColorId.None;
            // Colorless items give ColorId.None, which Execute treats as no activation.
            if (item.HasComponent(CId.ItemColor)) {
                colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
            }
            return colorId;
        }
    }
}
