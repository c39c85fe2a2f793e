/*
 * Declares a step-based tutorial refreshed from JSON. IncrementStep and DecrementStep move
 * stepIndex and each returns a bool.
 */
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;


namespace Alsanor.Futurama
{
	public interface ITutorial : IUpdateable
	{
		bool isActive { get; }
		bool hasSteps { get; }
		bool touchToContinue { get; }

		int stepIndex { get; }

		TutorialStep GetCurrentStep();
		TutorialStep GetPreviousStep();
		bool IncrementStep();
		bool DecrementStep();
		void Reset();

		bool showHints { get; }
	}
}
