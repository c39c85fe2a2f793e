/*
 * A won banner view with a title, show and hide calls, and continue and click events.
 */
using System;


namespace Alsanor.Futurama
{
	public interface IWonBannerView : IWireableView
	{
		event Action onContinue;
		event Action onClick;

		string titleText { set; }
		void Show();
		void Hide();
	}
}
