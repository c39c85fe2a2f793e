/*
 * Picks the companion's next color, starting from a random round color as the fallback. If any
 * color winning condition exists, the pick comes from their colors. Otherwise, if a wheel type
 * winning condition exists, it comes from the board colors that also belong to the color set of
 * the wheel with the most colors. In every other case it comes from the colors currently on the
 * board. The fallback survives only when the wheel or board pool turns out empty.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class SetNewCompanionColor : Command
    {
        [Inject]
        public ICompanion companion {
            get;
            set;
        }

        [Inject]
        public IBoard board {
            get;
            set;
        }

        [Inject]
        public ILevel level {
            get;
            set;
        }

        [Inject]
        public IColors colors {
            get;
            set;
        }

        [Inject]
        public IRound round {
            get;
            set;
        }

        [Inject]
        public IItemHelper itemHelper {
            get;
            set;
        }



        public override void Execute()
        {
            // Used as is when the wheel or board pool below is empty.
            ColorId currentColor = round.GetRandomColor(false);

            if (level.colorWinningConditions.Count > 0)
            {
                IList<ColorId> colorPickFromWileningCondition = new List<ColorId>();
                for (int i = 0; i < level.colorWinningConditions.Count; i++)
                {
                    IList<ColorId> colorsToAdd = level.colorWinningConditions[i].colors;
                    for (int j = 0; j < colorsToAdd.Count; j++)
                    {
                        // Duplicates are kept, so a color named by more conditions is more likely.
                        // For example, conditions [red, blue] and [red] give red a 2 in 3 chance.
                        colorPickFromWileningCondition.Add(colorsToAdd[j]);
                    }
                }
                
                currentColor = colorPickFromWileningCondition.Random();
            }
            else if (level.typeWinningConditions.ContainsKey(ItemTypeId.Wheel))
            {
                List<Entity> wheels = itemHelper.GetItems(ItemTypeId.Wheel);
                int maxColors = 0;
                foreach (var wheelItem in wheels) {
                    // The largest colorCount among wheels selects the set; with no wheels it stays
                    // 0 and colorSets[0] is used.
                    maxColors = System.Math.Max(maxColors, wheelItem.GetComponent<Wheel>(CId.Wheel).colorCount);
                }
                
                IList<ColorId> possibleColors = new List<ColorId>(Wheel.colorSets[maxColors]);
                IList<ColorId> intersectionColors = new List<ColorId>();
                IEnumerable<Entity> itemsWithColorId = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);
                foreach (var item in itemsWithColorId)
                {
                    ColorId itemColorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    // Each color is kept once, so the pick is uniform over distinct colors that
                    // are both on the board and in the set.
                    if (intersectionColors.Contains(itemColorId)==false && possibleColors.Contains(itemColorId))
                    {
                        intersectionColors.Add(itemColorId);
                    }
                }
                
                if (intersectionColors.Count > 0)
                {
                    currentColor = intersectionColors.Random();
                }
            }
            else
            {
                IList<ColorId> colorsOnBoard = new List<ColorId>();
                IEnumerable<Entity> itemsWithColorId = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);
                foreach (var item in itemsWithColorId)
                {
                    ColorId itemColorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    // Deduplicated as well, so how often a color appears on the board does not
                    // weight the pick.
                    if (colorsOnBoard.Contains(itemColorId)==false)
                    {
                        colorsOnBoard.Add(itemColorId);
                    }
                }

                if (colorsOnBoard.Count > 0)
                {
                    currentColor = colorsOnBoard.Random();
                }
            }

            companion.currentColor = currentColor;
        }
    }
}
