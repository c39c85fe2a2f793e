/*
 * Debris sprite for one board item hit by the hailstorm. Init shows the item's sprite with its
 * sorting order and, when the view is a ComponentView, its rotation. After the given delay it
 * shakes the sprite, pulls it toward the target and destroys the object once the sequence ends.
 */
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HailstormAffectedItem : MonoBehaviour
	{
		// constants

		private const float DURATION = 0.3f;



		// variables

		public SpriteLibrary boardItemsLibrary;

		public SpriteRenderer spriteRenderer;

		public SpriteTool spriteTool = new SpriteTool();



		// methods

		public void Init(AcceptHailstormBoost.HailstormHitData.AffectedItem data, float delay, Vector3 targetPosition)
		{
			string spriteId = spriteTool.GetSpriteId(data);

			spriteRenderer.sprite = boardItemsLibrary.GetSpriteByName(spriteId);
			spriteRenderer.sortingOrder = data.sortingOrder;

			var comp = data.view as ComponentView;

			if(comp != null) {
				transform.rotation = comp.transform.rotation;
			}

			Sequence seq = DOTween.Sequence();

			// Append puts the Y move after the shake and Insert places the X move at
			// shakeDuration, so both start together and last 0.3 s; their different eases bend the
			// path.
			seq.Append(transform.DOShakePosition(data.shakeDuration, new Vector3(11f, 11f), 20, 90));
			seq.Append(transform.DOMoveY(targetPosition.y, DURATION).SetEase(Ease.InBack));
			seq.Insert(data.shakeDuration, transform.DOMoveX(targetPosition.x, DURATION).SetEase(Ease.InQuad));
			seq.SetDelay(delay);
			seq.OnComplete(OnComplete);
			seq.Play();
		}



		// callbacks

		private void OnComplete()
		{
			// The whole object is destroyed, so each item plays its sequence once.
			Destroy(gameObject);
		}
	}
}
