/*
 * Covers every board cell outside the injected targets list with an input-blocking tutorial
 * entity. It lists all non-target indices, then for each one reuses or creates the tutorial-layer
 * entity at that cell, initialises it with the "O" marker and ensures InputBlocking. A cell is
 * skipped only when both its item and its field are invisible.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class MarkTargets : Command
    {
        [Inject]
        public List<int> targets
        {
            get;
            set;
        }
        
        [Inject]
        public IBoard board
        {
            get;
            set;
        }

        [Inject]
        public IItemHelper itemHelper {
            get;
            set;
        }

        [Inject]
        public IItemFactory itemFactory
        {
            get;
            set;
        }

        [Inject]
        public IEntityCache repo
        {
            get;
            set;
        }
        
        
        public override void Execute()
        {
            List<int> untouchableIndicies = GetUntargetableIndicies(targets);
            FadeOutUntouchableItems(untouchableIndicies);
        }

        private List<int> GetUntargetableIndicies(List<int> targets)
        {
            var indices = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                // List.Contains is linear, so the scan costs board size times target count.
                if (targets.Contains(i) == false)
                {
                    indices.Add(i);
                }
            }

            return indices;
        }

        private void FadeOutUntouchableItems(List<int> untouchableIndicies)
        {
            for (int i = 0; i < untouchableIndicies.Count; i++)
            {
                Entity item = board.GetItemAt(LayerId.Items, untouchableIndicies[i]);
                // An invisible item over a visible field is still covered. Only a cell where both
                // are invisible is skipped.
                if (item.HasComponent(CId.Invisible))
                {
                    Entity field = board.GetItemAt(LayerId.Fields, untouchableIndicies[i]);
                    if (field.HasComponent(CId.Invisible))
                    {
                        continue;
                    }
                }

                // The placement index comes from the item's BoardPosition, not from the loop list.
                int selectedIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
                Entity entityAtTutorialLayer = board.GetItemAt(LayerId.Tutorial, selectedIndex);
                // A missing or null-entity slot gets a new entity registered at that cell first,
                // while an existing one is reused and re-initialised below.
                if (entityAtTutorialLayer == null || board.IsNullEntity(entityAtTutorialLayer))
                {
                    entityAtTutorialLayer = repo.CreateEntity();
                    board.SetItemAt(LayerId.Tutorial, entityAtTutorialLayer, selectedIndex);
                }
                itemFactory.InitTutorial(entityAtTutorialLayer, "O", selectedIndex);
                entityAtTutorialLayer.EnsureComponent(CId.InputBlocking);
            }
        }
    }
}
