/*
 * Declares the tutorial overlay view. Show displays a speaker's text and can place the instructor
 * at a given position for an orientation, and a tap comes back through onTouchToContinue.
 */
using System;
using Alsanor.Strange.Mediators;
using Alsanor.UnityFramework;


namespace Alsanor.Futurama
{
	public interface ITutorialUIView : IWireableView
	{
		event Action onTouchToContinue;

		TutorialViewData currentViewData { get; set; }

		void Show( TutorialStep.Speaker speaker, string text, bool touchToContinue, bool setInstructorPositon,
			UnityEngine.Vector3 instructorPosition, UnityEngine.ScreenOrientation orientation );

		void Hide();
		void HideNonInstructorSpeechBubbles();
		float delay { get; set; }
		void RefreshTutorial( TutorialViewData data );
		void ShowFirstSessionEndAnimation( string text );
	}
}
