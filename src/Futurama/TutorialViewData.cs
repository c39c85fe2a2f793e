/*
 * Carries what a tutorial view displays: the text, the helping-hand points, the speaker and
 * whether a tap continues. The constructor leaves every property at its default.
 */
using System.Collections.Generic;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public class TutorialViewData
    {
        public string text { get; set; }
        public IList<Vector2F> helpingHand { get; set; }
        public TutorialStep.Speaker speaker { get; set; }
        public bool tapToContinue { get; set; }

        public TutorialViewData()
        {
        }
    }
}
