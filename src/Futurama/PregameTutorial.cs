using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The tutorial on the pregame boost screen that introduces one boost, step by step. It is
    /// active while it has steps left to show.
    /// </summary>
    public class PregameTutorial
    {
        /// <summary>
        /// One step: the text to show and the boost the player must select to go on.
        /// </summary>
        public class Step
        {
            public string textKey { get; set; }
            public BoostType boosterToSelect { get; set; }
        }

        private readonly List<Step> _steps;
        private int _stepIndex;

        public PregameTutorial(BoostType boostIntroduced, List<Step> steps)
        {
            this.boostIntroduced = boostIntroduced;
            _steps = steps;
            isActive = steps.Count > 0;
            _stepIndex = -1;
        }

        public BoostType boostIntroduced { get; private set; }
        public bool isActive { get; private set; }

        /// <summary>
        /// Goes back to before the first step, so the next IncrementStep shows step one.
        /// </summary>
        public void Reset()
        {
            _stepIndex = -1;
        }

        public void Deactivate()
        {
            isActive = false;
        }

        /// <summary>
        /// Moves to the next step. Returns false after the last one and deactivates the tutorial.
        /// </summary>
        public bool IncrementStep()
        {
            _stepIndex++;
            if (_stepIndex < _steps.Count)
            {
                return true;
            }

            Deactivate();
            return false;
        }

        public Step GetCurrentStep()
        {
            return _steps[_stepIndex];
        }
    }
}
