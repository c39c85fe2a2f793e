/*
 * Reports the current screen orientation and raises events before and after it changes.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IScreenOrientationService
	{
		event System.Action<ScreenOrientation> prepareOrientationChange;
		event System.Action<ScreenOrientation> orientationHasChanged;
		ScreenOrientation currentOrientation { get; }
	}
}
