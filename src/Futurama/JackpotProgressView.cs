/*
 * Builds a row of JackpotProgressItem segments, one for each jackpot spin, spread across a width
 * of DEFAULT_AMOUNT_PROGRESS_STEPS item widths. Setup creates and pre-fills the segments.
 * DoAnimateProgress can later update the stored counts, animate one segment and, on reset, empty
 * them all.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class JackpotProgressView: MonoBehaviour
	{
		public class JackpotViewData
		{
			public int jackpotSpins;
			public int totalNumberJackpotSpins;
			public RectTransform jackpotTarget;
			public Settings.AdSpin.Prize jackpotPrize;
			public int jackPotPrizeIndex;
			public string jackpotQuantity;
			public bool animate;
			public bool reset;
		}
		
		/// <summary>
		/// Total bar length measured in item widths; the segments divide it evenly whatever their
		/// count.
		/// </summary>
		const float DEFAULT_AMOUNT_PROGRESS_STEPS = 10.5f;
		public float jackpotItemProgressWidth;
		public GameObject jackpotProgressItemPrefab;
		public GameObject jackpotProgressContainer;
		public TextMeshProUGUI jackpotLabel;

		List<JackpotProgressItem> _progressItems;
		int _jackpotSpins;
		Coroutine _updateTextCoroutine;
		bool _animate;
		int _totalNumberJackpotSpins;

		public bool debug;
		
		public void Setup(JackpotViewData data)
		{
			if(data == null)
			{
				Log.Error("JACKPOT PROGRESS : MISSING VIEW DATA", string.Empty);
				return;
			}
			
			
			_progressItems = new List<JackpotProgressItem>();
			_jackpotSpins = data.jackpotSpins;
			_animate = data.animate;
			_totalNumberJackpotSpins = data.totalNumberJackpotSpins;
			
			
			
			
			// With 5 spins and width W, each segment is scaled by 10.5 / 5 = 2.1. The padding is
			// (2.1 - 1) / 2 * W = 0.55 W, so segment i sits at 2.1 W * i + 0.55 W.
			for (int i = 0; i < _totalNumberJackpotSpins; i++)
			{
				
				var progressItemObject = UnityEngine.Object.Instantiate (jackpotProgressItemPrefab);
				var rectTransform = progressItemObject.GetComponent<RectTransform> ();
				rectTransform.SetParent (jackpotProgressContainer.transform);
				rectTransform.localScale = Vector3.one;

				var paddingX = (DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberJackpotSpins - 1) / 2 * jackpotItemProgressWidth;
				rectTransform.anchoredPosition = new Vector3 (jackpotItemProgressWidth / _totalNumberJackpotSpins * DEFAULT_AMOUNT_PROGRESS_STEPS * i + paddingX, 0, 0);
				
				var progressItem = progressItemObject.GetComponent<JackpotProgressItem> ();
				_progressItems.Add (progressItem);
				
				// When animating, one fewer segment is pre-filled: with 3 spins, segments 0 and 1
				// are filled instead of 0 to 2.
				if (_animate)
				{
					progressItem.SetProgressComplete (data.jackpotSpins > i + 1);
				}
				else
				{
					progressItem.SetProgressComplete(data.jackpotSpins > i);
				}
				
				progressItem.SetWidthScaleFactor(DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberJackpotSpins);
				
			}
		}
		
		public IEnumerator DoAnimateProgress(JackpotViewData data = null)
		{
			if (data != null)
			{
				_jackpotSpins = data.jackpotSpins;
				_totalNumberJackpotSpins = data.totalNumberJackpotSpins;
				_animate = data.animate;
			}

			// The segment at index _jackpotSpins is animated only if that index exists; a count
			// equal to or above the segment count skips it.
			if (_animate && _jackpotSpins < _progressItems.Count)
			{
				yield return _progressItems[_jackpotSpins].DoAnimateProgress ();
			}

			// A reset runs after any animation and empties every segment, stopping coroutines
			// running on each one first.
			if (data != null && data.reset)
			{
				foreach (var progressItem in _progressItems)
				{
					progressItem.StopAllCoroutines();
					progressItem.SetProgressComplete(false);
				}
			}
		}
	}
}
