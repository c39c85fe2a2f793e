/*
 * Arranges the children on a circle in the local XZ plane, with child 0 at angle 0 and the others
 * spaced by distanceAngle degrees. Turning the carousel moves the first sibling to the end, and
 * _centerIndex counts how far the children have been turned. Layout positions are tweened in a
 * DOTween sequence or set directly.
 */
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Futurama
{
	public class CircularLayout : MonoBehaviour
	{
		private Sequence _sequence;
		private int _centerIndex;
		
		public int centerIndex
		{
			get { return _centerIndex; }
		}

		public float radius = 10;
		public float distanceAngle = 15;
		public float tweenDuration = 1.0f;

		public void Init(int startIndex)
		{
			int count = transform.childCount;
			for (int i = 0; i < count; i++)
			{
				transform.GetChild(i).name = "Child " + i;
			}
			_centerIndex = 0;
			CenterChildAt(startIndex, true);
		}

		public void LayoutChildren(bool animated)
		{
			int count = transform.childCount;

			// Converts degrees to radians: 15 becomes about 0.2618.
			float angle = distanceAngle / 360 * 2 * Mathf.PI;

			if (animated) {
				if(_sequence != null) {
					// The old sequence is paused so that two sequences do not move the same
					// children.
					_sequence.Pause();
				}
				_sequence = DOTween.Sequence();
			}

			for (int i = 0; i < count; i++)
			{
				Transform child = transform.GetChild(i);

				float currentAngle = i * angle;
				// The back half wraps to negative angles: with 5 children at 15°, i = 0..2 sit at
				// 0, 15 and 30, and i = 3 and 4 sit at -30 and -15.
				if (i > count / 2)
				{
					currentAngle = -(count - i) * angle;
				}

				Vector3 currentPos = new Vector3(radius * Mathf.Cos(currentAngle), 0, radius * Mathf.Sin(currentAngle));
				// The two children at the ends of the arc (i = 2 and 3 when there are 5) are
				// placed at once, even when the layout is animated.
				if(animated && i != count / 2 && i != count / 2 + 1) {
					_sequence.Insert(0, transform.GetChild(i).transform.DOLocalMove(currentPos, tweenDuration));
				} else {
					child.localPosition = currentPos;
				}
			}

			if(animated) {
				_sequence.Play();
			}
		}

		public void MoveRight()
		{
			int count = transform.childCount;
			// The double modulo keeps the result in range: index 0 with 5 children gives (-1 % 5 +
			// 5) % 5 = 4.
			CenterChildAt(((_centerIndex - 1) % count + count) % count);
		}

		public void MoveLeft()
		{
			CenterChildAt((_centerIndex + 1) % transform.childCount);
		}

		private void CenterChildAt(int index, bool animate = true)
		{
			// Turns one step at a time and only forward, so going from 0 to 4 takes four turns;
			// index must be in 0..count-1, or the loop never ends.
			while(_centerIndex != index)
			{
				transform.GetChild(0).SetAsLastSibling();
				_centerIndex = (_centerIndex + 1) % transform.childCount;
			}
			LayoutChildren(animate);
		}
	}
}
