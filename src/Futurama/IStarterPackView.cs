/*
 * Declares the starter pack offer view. The mediator sets its texts and whether the old price
 * shows, InitContent lists the package items, and purchase, quit and retry come back as events.
 * ShowErrorMessage toggles an error display, which has its own message and retry texts.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IStarterPackView : IWireableView
	{
		event Action onPurchase;
		event Action onQuit;
		event Action onRetry;

		string titleText { set; }
		string captionText { set; }
		string buttonText { set; }
		string timerText { set; }
		string errorMessageText { set; }
		string retryText { set; }
		string discountAmountText { set; }
		string discountText { set; }
		string oldPriceText { set; }

		bool showOldPrice { set; }

		void InitContent( List<OfferPackageData.Item> content );

		void ShowErrorMessage( bool showErrorMessage );
	}
}
