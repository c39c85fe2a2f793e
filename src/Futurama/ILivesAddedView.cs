/*
 * Confirmation view: three texts and an icon index are pushed in, and onContinue reports continue.
 */
using System;
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public interface ILivesAddedView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
	{
		event Action onContinue;

		string titleText { set; }
		string purchaseSuccessfulText { set; }
		string buttonContinueText { set; }
        int iconIndex { set; }
	}
}
