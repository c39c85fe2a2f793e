/*
 * Unity view for the pregame boost screen. It forwards presses from its boost buttons to the
 * mediator through onButtonPressed and redraws each button from the data dictionary, keyed by that
 * button's boost type. It also shows or hides a tutorial overlay that points at one button.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class PregameBoostView : MediatableView, IPregameBoostView
	{
		public PregameBoostButton[] boostButtons;

		public GameObject tutorialOverlay;
		public GameObject textContainer;
		public GameObject bubbleTip;
		public GameObject tutorialFinger;
		public TextMeshProUGUI selectBoostLabel;
		public TextMeshProUGUI tutorialText;

		public GameObject fishyMealEventSticker;
		
		/// <summary>
		/// Starting with empty handlers lets these events be invoked when nothing has subscribed.
		/// </summary>
		public event Action<BoostType, Vector2> onButtonPressed = (a,b) => {};
        public event Action onShowBoostInfo = () => { };

        public string selectBoostText
		{
			set
			{
				selectBoostLabel.text = value;
			}
		}

		/// <summary>
		/// Subscribes to each button's press event, which Refresh does not do. Refresh only
		/// redraws.
		/// </summary>
		public void Init(System.Collections.Generic.IDictionary<BoostType, PregameBoostButton.Data> buttonData, string freeText)
		{
		    ResetTutorial();
			foreach(var button in boostButtons)
			{
				var type = button.boostType;
				button.freeText = freeText;
				button.Refresh(buttonData[type]);
				button.onButtonPressed += OnButtonPressed;
			}
		}

		public void Refresh(System.Collections.Generic.IDictionary<BoostType, PregameBoostButton.Data> buttonData)
		{
			foreach(var button in boostButtons)
			{
				var type = button.boostType;
				button.Refresh(buttonData[type]);
			}
		}

		public void InitTutorialStep(string text, BoostType boostType)
		{
			tutorialOverlay.SetActive(true);
			textContainer.SetActive(true);
			tutorialText.text = text;

			// If no button matches the type, the first button is highlighted and the bubble and
			// finger move to x 0.
			float posX = 0f;
			var buttonToHighlight = boostButtons[0];
			for(var i = 0; i < boostButtons.Length; i++)
			{
				if(boostButtons[i].boostType == boostType)
				{
					buttonToHighlight = boostButtons[i];
					posX = boostButtons[i].transform.position.x;
					break;
				}
			}
			
			var tempPos = bubbleTip.transform.position;
			tempPos.x = posX;
			bubbleTip.transform.position = tempPos;

			tempPos = tutorialFinger.transform.position;
			tempPos.x = posX;
			tutorialFinger.transform.position = tempPos;

			// Later siblings draw on top in Unity UI, so this order puts the highlighted button
			// above the overlay and the text above both.
			tutorialOverlay.transform.SetAsLastSibling();
            buttonToHighlight.transform.SetAsLastSibling();
			textContainer.transform.SetAsLastSibling();
		}

		public void ResetTutorial()
		{
			tutorialOverlay.SetActive(false);
			textContainer.SetActive(false);
		}

		private void OnButtonPressed(BoostType buttonType, Vector2 position)
		{
			onButtonPressed(buttonType, position);
		}

        public void OnShowBoostInfo()
        {
            onShowBoostInfo();
        }

	    public void SetEvent( EventTypeId eventType )
	    {
	        // The sticker shows only during the DoubleMeal event.
	        fishyMealEventSticker.SetActive(eventType == EventTypeId.DoubleMeal );
	    }
	}
}
