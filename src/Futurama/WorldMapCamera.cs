/*
 * Sets the field of view for the current screen orientation on this camera and its child cameras,
 * then tells a child PostProcessFilter, if there is one. Only LandscapeLeft and LandscapeRight
 * count as landscape and get 60. Every other value gets 80.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(Camera))]
	public class WorldMapCamera : MonoBehaviour
	{
		int fieldOfViewPortrait = 80;
		int fieldOfViewLandscape = 60;

		public void SetOrientation(ScreenOrientation orientation)
		{
			int value = (orientation != ScreenOrientation.LandscapeLeft && orientation != ScreenOrientation.LandscapeRight) ? fieldOfViewPortrait : fieldOfViewLandscape;

			GetComponent<Camera>().fieldOfView = value;

			// GetComponentsInChildren also returns this object's own camera.
			Camera[] cams = GetComponentsInChildren<Camera>();
			foreach (var cam in cams)
			{
				cam.fieldOfView = value;
			}

			PostProcessFilter filter = GetComponentInChildren<PostProcessFilter>();
			if (filter != null)
			{
				filter.OnOrientationChanged();
			}
		}
	}
}
