using System;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Loading screen with no screen: starting reports the screen activated and finishing calls
	/// back at once, and blocking ids are ignored.
	/// </summary>
	public class HeadlessLoadingScreenService : ILoadingScreenService
	{
		public LoadingScreenActivatedSignal onLoadingScreenActivated { private get; set; }

		public IUITransitionState uiTransitionState { set {} }

		/// <summary>
		/// As the game's service does once its screen has faded in: the activated signal, then the
		/// callback.
		/// </summary>
		public void StartLoading(Action callback)
		{
			if (onLoadingScreenActivated != null)
			{
				onLoadingScreenActivated.Dispatch();
			}
			callback();
		}

		public void StartLoading()
		{
			StartLoading(delegate {});
		}

		public void FinishLoading(Action callback, float delay = 0f)
		{
			callback();
		}

		public void FinishLoading() {}

		public void RegisterBlockingId(string id) {}

		public void ReleaseBlockingId(string id) {}
	}
}
