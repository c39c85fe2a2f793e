/*
 * Declares a prize wheel view. It receives its texts, price and data through setters and Setup.
 * BeginSpinWheel receives the prize, and events report the spin button press, the end of the spin,
 * applying the reward, closing and switching wheels.
 */
using System;

using UnityEngine.UI;
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface ISpinView : IWireableView
	{
		string devilText { set; }
		string titleText { set; }
		string titleAdditionText { set; }
		string buttonText { set; }
		int spinPrice { set; }
		string unlimitedLivesMinutesText { set; }
		string trackingType { get; }
        bool isAnimating { get; }

        Button switchWheelButton { get; set; }
        Button wheelSpinButton { get; set; }

		AdSpinWheel wheelObject { get; }
		event Action onSpinButtonPressed;
		event Action onSpinEnd;
		event Action onApplyReward;
		event Action onClose;
        event Action onSwitchWheel;
		void Setup( SpinWindowView.ViewData data, bool eventActive, bool diamondWheelEnabled );
        /// <summary>
        /// The prize comes in as an argument, so the caller decides the outcome and the view only
        /// animates the spin.
        /// </summary>
        void BeginSpinWheel(int prize);
		void SetWheelActive( bool active );
		void SetTimerText( string timer );
        void Hide(bool animate);
        void Show(bool animate);
		void RefreshJackpotBar( JackpotProgressView.JackpotViewData data );
	}
}
