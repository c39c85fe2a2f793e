using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One step of an in-game tutorial: who speaks, and what the player may do meanwhile.
    /// </summary>
    public class TutorialStep
    {
        /// <summary>
        /// Who says the step's text. Parsed by name from the tutorial config.
        /// </summary>
        public enum Speaker
        {
            Instructor,
            FirstSessionInstructor,
            BossBattleInstructor
        }

        /// <summary>
        /// The speakers whose speech bubbles stay up after the player's input.
        /// </summary>
        public static readonly HashSet<Speaker> instructorSpeakers = new HashSet<Speaker>
        {
            Speaker.Instructor,
            Speaker.FirstSessionInstructor,
            Speaker.BossBattleInstructor
        };

        /// <summary>
        /// The boost the player gets for free in this step.
        /// </summary>
        public BoostType freeBoost { get; set; }
        public bool boostEnabled { get; set; }
        public bool showArrow { get; set; }

        /// <summary>
        /// A cancelled boost or companion does not step an endless step back.
        /// </summary>
        public bool repeatEndless { get; set; }
    }
}
