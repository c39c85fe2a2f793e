/*
 * Moves a helping hand along a list of waypoints and can hide it.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public interface ITutorialView : IMediatableView
	{
		void AnimateHelpingHand( IList<Vector2F> waypoints );

		void HideHelpingHand();
	}
}
