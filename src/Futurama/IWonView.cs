/*
 * Extends the round-end view for a won level. It sets the world, stars and score, each optionally
 * animated, and reports the next, retry, quit and collections choices.
 */
using System;


namespace Alsanor.Futurama
{
	public interface IWonView : IRoundEndBaseView
	{
		event Action onNext;
		event Action onRetry;
		event Action onQuit;
        event Action onCollections;

		string titleText { set; }
		string bubbleText { set; }
		string nextButtonText { set; }
		string faceBookDescriptionText { set; }

		void SetWorld( string world );
		void SetStars( int value, bool animate );
		void SetFacebookButtonActive( bool active );
		void SetScore( int value, string prefixText, string thousandsSeparator, bool animate, int stars );
	}
}
