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

        public Speaker speaker { get; set; }

        /// <summary>
        /// The localization key of the step's text.
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// The board cells the helping hand moves over, in order (a swap is from and to); empty
        /// for no hand.
        /// </summary>
        public List<int> helpingHand { get; set; }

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
