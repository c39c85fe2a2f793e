/*
 * A boost tube button that shows one state container at a time, reports taps with its boost type
 * and world position, toggles optional event backgrounds and plays tube animations. The public
 * SetState finds the matching StateVO in stateSetups and shows its container. The private overload
 * then records the new state, playing the opening animation when the button leaves Locked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class BoostButtonView : MonoBehaviour
	{
		const string ANIMATION_ID_ACTIVATE = "Tube_Activation";

		const string ANIMATION_ID_IDLE = "Tube_Idle";

		const string ANIMATION_ID_CLOSE_TO_OPEN = "Tube_CLosed_to_Open";

		public enum State
		{
			Locked,
			Free,
			Buy,
			Available,
			Deactivated
		}

		[Serializable]
		public class StateVO
		{
			public State state;
			public GameObject buttonStateContainer;
		}

		public class Data
		{
			public string freeText;
			public string amountText;
			public State newState;
			public bool animated;
			public float delay;
		}

		public BoostType type;

		/// <summary>
		/// Pairs each State with the container shown for it; a state with no entry leaves every
		/// container hidden and logs a warning.
		/// </summary>
		public BoostButtonView.StateVO[] stateSetups;

		public TextMeshProUGUI amountLabel;

		public TextMeshProUGUI freeLabel;

		public Button button;

		public GameObject eventBackgroundAviable;

		public GameObject eventBackgroundBuy;

		public SkeletonAnimation tube;


		public event Action<BoostType, Vector2> onActivate = (type, pos) => {};


		public float animationDelay
		{
			get;
			set;
		}

		public BoostButtonView.State currentState
		{
			get;
			set;
		}

		public BoostType boostType
		{
			get
			{
				return type;
			}
		}

		public string amount
		{
			set
			{
				amountLabel.text = value;
			}
		}

		public string freeText
		{
			set
			{
				freeLabel.text = value;
			}
		}


		void Awake()
		{
			// currentState already defaults to Locked, the first enum value, so this call shows
			// the Locked container without playing the opening animation.
			SetState(State.Locked);
		}

		public void Activate()
		{
			onActivate(boostType, transform.position);
		}

		public void PlayTriggerAnimation()
		{
			// Plays the activation once on track 0, then queues the idle loop to follow it.
			tube.state.SetAnimation(0, ANIMATION_ID_ACTIVATE, false);
			tube.state.AddAnimation(0, ANIMATION_ID_IDLE, true, 0f);
		}

		public void SetEvent(bool active)
		{
			// Event backgrounds are optional; null references are skipped.
			if(eventBackgroundAviable != null)
			{
				eventBackgroundAviable.SetActive(active);
			}

			if(eventBackgroundBuy != null)
			{
				eventBackgroundBuy.SetActive(active);
			}
		}

		void SetState(StateVO newState)
		{
			// The opening animation plays only on the move out of Locked; every other change just
			// records the state.
			if(currentState == State.Locked && newState.state != State.Locked)
			{
				tube.state.SetAnimation(0, ANIMATION_ID_CLOSE_TO_OPEN, false);
				tube.state.AddAnimation(0, ANIMATION_ID_IDLE, true, 0f);	
			}

			currentState = newState.state;
		}

		public void SetState(State newState)
		{
			StateVO temp = null;

			// Every container is hidden first; if two entries share a state, the last one found is
			// used.
			foreach(StateVO vo in stateSetups)
			{
				vo.buttonStateContainer.SetActive(false);

				if(vo.state == newState)
				{
					temp = vo;
				}
			}

			if(temp != null)
			{
				temp.buttonStateContainer.SetActive(true);

				SetState(temp);
			}
			else
			{
				// No match leaves currentState unchanged and all containers hidden.
				Log.Warning("COULD NOT FIND VALUE OBJECT FOR STATE " + newState + " AND BOOST " + type + "!");
			}
		}
	}
}
