/*
 * Steps through a list of barks and shows the key of the bark at the current index in the view.
 * Each refresh also dispatches a HUD update signal. Showing the view calls Init and then
 * RefreshView. The view's next and previous events move the index forward or back, wrapping at
 * either end.
 */
using System.Collections.Generic;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class BarkSelectorMediator : ManagedMediator<IBarkSelectorView>
	{
		public enum Screen { Won, Lose, Cancel }

		[Inject]
		public IBarks barks { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppHUD { get; set; }

		private int _currentIndex;
		private Screen _screen;
		private List<Bark> _barkList = new List<Bark>();

		protected override void WireUp()
		{
			view.onNext += OnNext;
			view.onPrevious += OnPrevious;
		}

		protected override void TearDown()
		{
			view.onNext -= OnNext;
			view.onPrevious -= OnPrevious;
		}

		public override void RefreshView()
		{
			// Bounds check on the index: if the list is empty, nothing is shown and no signal is
			// dispatched.
			if (_barkList.Count > _currentIndex)
			{
				view.Refresh(_barkList[_currentIndex].key);
				updateAppHUD.Dispatch();
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			Init();
			RefreshView();
		}

		private void OnNext()
		{
			if (_barkList.Count == 0)
			{
				return;
			}
			// Increments and then wraps, e.g. with 3 barks, index 2 becomes 3 % 3 = 0.
			_currentIndex = ++_currentIndex % _barkList.Count;
			RefreshView();
		}

		private void OnPrevious()
		{
			if (_barkList.Count == 0)
			{
				return;
			}
			// Wraps backwards. Adding Count cancels C#'s negative remainder, e.g. with 3 barks,
			// index 0 gives ((-1 % 3) + 3) % 3 = 2.
			_currentIndex = (((_currentIndex - 1) % _barkList.Count) + _barkList.Count) % _barkList.Count;
			RefreshView();
		}

		private void Init()
		{
		}
	}
}
