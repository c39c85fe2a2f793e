/*
 * One day cell in the daily bucks grid, with separate past, now and future sub-objects. SetState
 * makes exactly one of them active. Claimed and Missed share the past object and differ by a
 * checkmark or a cross.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class DailyBuckCellView : MonoBehaviour
	{
		public GameObject pastState;
		public GameObject nowState;
		public GameObject futureState;
		public GameObject pastCheckmark;
		public GameObject pastCross;
		public TextMeshProUGUI pastFieldIndexLabel;
		public TextMeshProUGUI nowFieldIndexLabel;
		public TextMeshProUGUI futureFieldIndexLabel;
		public TextMeshProUGUI nowBucksAmountLabel;
		public TextMeshProUGUI futureBucksAmountLabel;

		public enum State { Future, ReadyToClaim, Claimed, Missed }
		private State _currentState;

		/// <summary>
		/// Writes the same text into the index label of all three states, so the cell looks right
		/// whatever its state.
		/// </summary>
		public string cellIndex
		{
			set {
				pastFieldIndexLabel.text = value;
				nowFieldIndexLabel.text = value;
				futureFieldIndexLabel.text = value;
			}
		}

		/// <summary>
		/// The past state has no amount label, so only the now and future labels get the value.
		/// </summary>
		public string bucksAmount
		{
			set {
				nowBucksAmountLabel.text = value;
				futureBucksAmountLabel.text = value;
			}
		}

		private void Awake()
		{
			_currentState = State.Future;
		}

		public void SetState(State newState)
		{
			_currentState = newState;
			
			pastState.SetActive (_currentState == State.Claimed || _currentState == State.Missed);
			pastCheckmark.SetActive (_currentState == State.Claimed);
			pastCross.SetActive (_currentState == State.Missed);
			nowState.SetActive (_currentState == State.ReadyToClaim);
			futureState.SetActive (_currentState == State.Future);
		}
	}
}
