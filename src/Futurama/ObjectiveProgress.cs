/*
 * Tracks collected against required amounts for one objective, plus a list of objective names or
 * sprite IDs. amountCollected and amountRequired are aliases over the same two fields, so either
 * pair reads and writes the same values.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ObjectiveProgress : IObjectiveProgress
    {
        public IList<string> objectives { get; set; }

        public int collected { get; set; }
        public int target { get; set; }

        public string displayText { get; set;  }

        /// <summary>
        /// A target of 0 or less counts as complete at once, even when nothing has been collected.
        /// </summary>
        public bool isComplete { get { return collected >= target; } }

        public int amountCollected { get { return collected; } set { collected = value; } }
        public int amountRequired { get { return target; } set { target = value; } }
        /// <summary>
        /// The share collected, from 0 up; a target of 0 or below counts as 1.
        /// </summary>
        public float progress { get { return target > 0 ? (float)collected / target : 1f; } }

        public ObjectiveProgress(int collected, int target)
        {
            objectives = new List<string>();
            this.collected = collected;
            this.target = target;
        }

        public ObjectiveProgress(int collected, int target, ItemTypeId itemType)
            : this(collected, target)
        {
            // The item type's enum name, lower-cased, becomes the only objective entry.
            objectives.Add(itemType.ToString().ToLower());
        }

        public ObjectiveProgress(int collected, int target, IList<ColorId> colorTypes, IColors colors)
            : this(collected, target)
        {
            foreach (var color in colorTypes)
            {
                // Each color is mapped to its sprite ID and added in list order.
                objectives.Add(colors.GetSpriteId(color));
            }
        }
    }
}
