/*
 * Clears the column of the activated cell and the columns on either side of it. In each column it
 * goes from the activated row toward increasing y, then from the row below toward decreasing y,
 * hitting cells until a cell that blocks shooting and explosions stops that direction. All hit
 * indices go into one list, which drives a delayed animation from the activated cell. Each column
 * inside the board also gets its own burster effect entity. Activation needs at least one colored,
 * non-climbing item at the cell and no swap-blocking item there.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ActivateColumnBursterCompanion : ActivateCompanion
    {

        [Inject]
        public HitCollateralSignal hitCollateral {
            get;
            set;
        }

        [Inject]
        public IAnimationHelper animationHelper {
            get;
            set;
        }

        [Inject]
        public ISettings settings {
            get;
            set;
        }

        [Inject]
        public IItemFactory itemFactory {
            get;
            set;
        }

        [Inject]
        public IEntityCache repo {
            get;
            set;
        }
        
        public override void Execute()
        {
            if (CanPutBurster(activatedIndex))
            {
                int x = board.GetGridX(activatedIndex);
                int y = board.GetGridY(activatedIndex);

                List<int> affectedIndices = new List<int>();
                // The center column comes first, then left, then right, and this sets the order of
                // affectedIndices for the animation.
                DissolveRow(x, y, affectedIndices);
                DissolveRow(x - 1, y, affectedIndices);
                DissolveRow(x + 1, y, affectedIndices);
                animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.view.bulletAnimationDelay, 0.0f);

                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }

        private void DissolveRow(int x, int y, List<int> affectedIndices)
        {
            // A column off the board is skipped entirely, effect entity included. For example, at
            // x = 0 the left column x - 1 = -1 does nothing.
            if (x < 0 || x >= board.width)
            {
                return;
            }

            // This pass includes row y itself and the downward pass starts at y - 1, so the start
            // row is handled once. If row y blocks, only this pass stops; the downward pass still
            // runs.
            for (int i = y; i < board.height; i++)
            {
                if (HandleBoardPosition(x, i, affectedIndices))
                    break;
            }

            for (int i = y - 1; i >= 0; i--)
            {
                if (HandleBoardPosition(x, i, affectedIndices))
                    break;
            }
            // The effect sits at row y of the column even when that cell blocked the sweep.
            AddColumnBursterEffect(x,y);
        }

        private bool HandleBoardPosition(int x, int y, List<int> affectedIndices)
        {
            bool abortParentLoop = false;
            int index = board.GetIndex(x, y);

            // A blocking cell is neither hit nor recorded, and returning true ends the current
            // direction.
            if (itemHelper.IsBlockingShootingAndExplosion(index))
            {
                abortParentLoop = true;
            }
            else
            {
                affectedIndices.Add(index);
                hitCollateral.Dispatch(index, false);
            }
            
            
            return abortParentLoop;
        }

        private void AddColumnBursterEffect(int x, int y)
        {
            int index = board.GetIndex(x, y);
            Entity entity = repo.CreateEntity();
            itemFactory.InitColumnBursterEffect(entity, index);

            var e = entity.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventData = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            // Options are read by whatever handles the Activated event: one direction, north, and
            // termination after the run. A zero delay starts it immediately.
            eventData.options["directions"] = new int[] {BoardNeighbors.NORTH};
            eventData.options["terminateAfterRunning"] = true;
            eventData.delay = 0;
            e.events.Add(eventData);
        }

        private bool CanPutBurster(int index)
        {
            IList<Entity> items = board.GetItemsAt(index);

            bool hasAnyBlockingComponent = false;
            bool hasColor = false;
            foreach (Entity item in items)
            {
                hasAnyBlockingComponent |= item.HasComponent(CId.SwapBlocking);
                hasColor |= item.HasComponent(CId.ItemColor)&&!item.HasComponent(CId.Climbing);
            }

            // Any swap-blocking item rules the cell out whatever its color. For example, a colored
            // gem under a swap-blocking cover gives false.
            return hasAnyBlockingComponent ? false : hasColor;
        }
    }
}
