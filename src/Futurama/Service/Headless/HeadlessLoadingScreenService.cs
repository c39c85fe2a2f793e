using System;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Loading screen with no screen: starting and finishing call back at once, and blocking ids
	/// are ignored.
	/// </summary>
	public class HeadlessLoadingScreenService : ILoadingScreenService
	{
		public LoadingScreenActivatedSignal onLoadingScreenActivated { set {} }

		public IUITransitionState uiTransitionState { set {} }

		public void StartLoading(Action callback)
		{
			callback();
		}

		public void StartLoading() {}

		public void FinishLoading(Action callback, float delay = 0f)
		{
			callback();
		}

		public void FinishLoading() {}

		public void RegisterBlockingId(string id) {}

		public void ReleaseBlockingId(string id) {}
	}
}
