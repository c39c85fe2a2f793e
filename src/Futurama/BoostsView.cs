/*
 * View holding the row of boost buttons. It re-raises every button tap through its own onActivate
 * event, toggles the bubble and the accept button, and applies data from the mediator to buttons
 * matched by their boost type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class BoostsView : MediatableView, IBoostsView
	{
		public BoostButtonView[]boostButtons;

		public GameObject bubble;

		public GameObject acceptButton;


		public event Action<BoostType, Vector2> onActivate = (type, pos) => {};


		protected override void Awake()
		{
			base.Awake();

			// Handlers attached here are removed in OnDestroy, pairing each button subscription
			// over the view's lifetime.
			for(int i = 0; i < boostButtons.Length; i++)
			{
				boostButtons[i].onActivate += Activate;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			for(int i = 0; i < boostButtons.Length; i++)
			{
				boostButtons[i].onActivate -= Activate;
			}
		}
			
		public void Activate(BoostType type, Vector2 position)
		{
			onActivate(type, position);
		}

		public void ShowBubble(bool visible)
		{
			bubble.SetActive(visible);
		}
			
		public void ActivateAcceptButton(bool isActive)
		{
			acceptButton.SetActive(isActive);
		}

		public void PlayBoostTubeTriggerAnimation(BoostType type)
		{
			foreach(BoostButtonView buttonView in boostButtons)
			{
				// Only the first button with this type plays; the search stops there.
				if(buttonView.type == type)
				{
					buttonView.PlayTriggerAnimation();
					break;
				}
			}
		}

		public void SetEvent(EventTypeId eventId)
		{
			switch(eventId)
			{
				// During this event only the SuperDroneDelivery button shows its event
				// backgrounds; any other event clears them on every button.
				case EventTypeId.UeberDoomlivery:
					foreach(BoostButtonView view in boostButtons) {
						view.SetEvent(view.boostType == BoostType.SuperDroneDelivery);
					}
					break;

				default:
					foreach(BoostButtonView view in boostButtons) {
						view.SetEvent(false);
					}
					break;				
			}
		}

		public void UpdateBoostButtons(Dictionary<BoostType, BoostButtonView.Data> data)
		{
			foreach(BoostButtonView buttonView in boostButtons)
			{
				// Buttons whose type is not in the data keep their current texts and state, so
				// single-type updates touch one button.
				if(data.ContainsKey(buttonView.boostType))
				{
					BoostButtonView.Data viewData = data[buttonView.boostType];

					buttonView.animationDelay = viewData.delay;
					buttonView.amount = viewData.amountText;
					buttonView.freeText = viewData.freeText;

					// SetState is skipped when the state is unchanged, so its containers are not
					// hidden and shown again.
					if(buttonView.currentState != viewData.newState)
					{
						buttonView.SetState(viewData.newState);
					}
				}
			}
		}
	}
}
