namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	/// <summary>
	/// signal to indicate that the video ads service state has been updated.
	/// </summary>
	public class VideoAdsStatusUpdatedSignal : Signal<VideoAdsService.State>
	{
	}
}
