/*
 * Describes one scored objective event: its kind (color, item or damage), start position, the item
 * or color involved, hitpoints, progress counts, and delay and fly-up timing. The static empty
 * instance is one shared object, so changing its properties changes it for every reader.
 */
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public class ObjectiveScored
    {
        public enum Type
        {
            Color,
            Item,
            Damage
        }

        public static ObjectiveScored empty = new ObjectiveScored();

        public Type objectiveType { get; set; }
        public Vector2<float> startPosition { get; set; }

        public ItemTypeId itemType { get; set; }
        public ColorId color { get; set; }
        public IComponentView itemView { get; set; }

        public int hitpoints { get; set; }
        public float delay { get; set; }
        public int collected { get; set; }
        public int target { get; set; }
        public bool flyUp { get; set; }
        public float objectiveFlyUpDuration { get; set; }
        public float objectiveFlyUpOffset { get; set; }
    }
}
