/*
 * Animates a helping-hand sprite that loops between two positions. AnimateHelpingHand stores the
 * first two waypoints and the start time. Update then evaluates the movement, alpha and
 * sprite-frame curves on a cycle of animationDuration seconds until HideHelpingHand stops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Futurama;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public class TutorialView : Alsanor.Strange.Mediators.MediatableView, ITutorialView
	{
		public AnimationCurve movementCurve;
		public AnimationCurve alphaCurve;
		public AnimationCurve spriteCurve;

		public float animationDuration = 1.0f;

		public GameObject helpingHand;
		public SpriteRenderer helpingHandSprite;

		public Sprite[] sprites;

		private bool _isAnimating;
		private float _startTime;

		private Vector3 _startPosition;
		private Vector3 _endPosition;
		
		// unity functions
		protected override void Awake()
		{
			HideHelpingHand();
		}

		// ITutorialView implementation
		public void AnimateHelpingHand(IList<Vector2F> waypoints)
		{
			// At least two waypoints are required, and only the first two are used.
			if(!Alsanor.Futurama.Log.Assert(waypoints.Count > 1, "Not enought waypoints to animate helping hand", string.Empty))
			{
				return;
			}
			_startPosition = new Vector3(waypoints[0].x, waypoints[0].y);
			_endPosition = new Vector3(waypoints[1].x, waypoints[1].y);
			_isAnimating = true;
			_startTime = Time.time;
			// Update runs once immediately, so the hand is placed before it becomes visible.
			Update();
			helpingHand.SetActive(true);
		}

		private void Update()
		{
			if (_isAnimating)
			{
				// Loops the cycle, e.g. with a duration of 1, 2.3 seconds elapsed gives t = 0.3.
				var t = ((Time.time - _startTime) / animationDuration) % 1.0f;

				var movement = movementCurve.Evaluate(t);
				var position = Vector3.Lerp(_startPosition, _endPosition, movement);
				helpingHand.transform.localPosition = new Vector3(position.x, position.y, helpingHand.transform.localPosition.z);

				var a = alphaCurve.Evaluate(t);
				helpingHandSprite.color = new Color(1.0f, 1.0f, 1.0f, a);

				// Clamps the index so a curve value of 1 maps to the last sprite instead of index
				// Length.
				var spriteIndex = Math.Min(sprites.Length - 1, (int)(spriteCurve.Evaluate(t) * sprites.Length));
				helpingHandSprite.sprite = sprites[spriteIndex];
			}
		}

		public void HideHelpingHand()
		{
			helpingHand.SetActive(false);
			_isAnimating = false;
		}
	}
}
