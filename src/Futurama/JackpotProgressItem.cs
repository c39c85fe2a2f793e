/*
 * Sizes and fills one segment of the jackpot bar: SetWidthScaleFactor stretches it,
 * SetProgressComplete sets it instantly to full or empty, and DoAnimateProgress tweens the fill
 * from empty to full.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class JackpotProgressItem: MonoBehaviour
	{
		
		public GameObject fillContainer;
		public GameObject backgroundContainer;
		
		const float FILL_DURATION = 1f;

		/// <summary>
		/// Multiplies the current widths rather than setting them, so a 40-unit prefab with factor
		/// 2.1 becomes 84, and a second call would compound.
		/// </summary>
		public void SetWidthScaleFactor(float widthScaleFactor)
		{
			var size = backgroundContainer.GetComponent<RectTransform>().sizeDelta;
			backgroundContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x*widthScaleFactor, size.y);
			
			size = fillContainer.GetComponent<RectTransform>().sizeDelta;
			fillContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x*widthScaleFactor, size.y);
			
		}
		
		public void SetProgressComplete(bool isComplete)
		{
			var image = fillContainer.GetComponent<Image>();
			image.fillAmount = isComplete ? 1 : 0;
		}

		/// <summary>
		/// The fill restarts from 0 and tweens to 1 over FILL_DURATION; the coroutine yields until
		/// the tween completes.
		/// </summary>
		public IEnumerator DoAnimateProgress()
		{
			var fill = fillContainer.GetComponent<Image>();
			fill.fillAmount = 0;
			
			var tween = fill.DOFillAmount (1, FILL_DURATION);
			tween.Play();

			yield return tween.WaitForCompletion ();
		}
	}
}
