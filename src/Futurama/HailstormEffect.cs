/*
 * Hailstorm boost effect that flies in at the UI position of the world origin, visits each hit
 * target in hailstormHitData in turn, spawns debris at each stop and leaves toward world x 1200.
 * Init builds one DOTween sequence. _origins and _targets hold each leg's start and end in UI
 * space, and _currentIndex advances as UpdateAnimator runs at the start of each leg; AnimateStop
 * reads the leg that last started. The animator's horizontal and vertical floats point along the
 * leg's dominant axis, and blend grows with the leg's length. GetDuration repeats the sequence's
 * timing sums to set the removal time.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HailstormEffect : BaseBoostEffect
	{
		// constants

		private const string HORIZONTAL_PARAMETER_NAME = "horizontal";

		private const string VERTICAL_PARAMETER_NAME = "vertical";

		private const string BLEND_PARAMETER_NAME = "blend";

		/// <summary>
		/// Strength used for the minor axis while moving and for both axes in the stopped pose.
		/// </summary>
		private const float STOP_VALUE = 0.3f;

		/// <summary>
		/// Legs this long or longer get full blend 1; a 350-unit leg gets 0.5.
		/// </summary>
		private const float FULL_BLEND_STEP_LENGTH = 700;
		


		// variables

		public GameObject affectedItemPrefab;

		public Animator effectAnimator;

		private List<HailstormAffectedItem> _affectedItems;

		private int _currentIndex;

		private List<Vector3> _origins;

		private List<Vector3> _targets;



		// methods

		public override void Init(System.Collections.Generic.IDictionary<string, object> options)
		{
			// Leg lists and the index are reset before base.Init, so each Init starts from leg 0.
			_origins = new List<Vector3>();
			_targets = new List<Vector3>();
			_currentIndex = 0;

			_affectedItems = new List<HailstormAffectedItem>();

			base.Init(options);

			var boardView = FindObjectOfType<BoardView>();

			var offsets = (List<AcceptHailstormBoost.HailstormHitData>)options["hailstormHitData"];

			//Fly in
			base.transform.localPosition = ToUISpace(Vector3.zero);

			// _origins[0] is the start, and each later origin equals the previous target, so leg i
			// runs from _origins[i] to _targets[i].
			_origins.Add(base.transform.localPosition);

			float totalTime = 0.2f;

			Sequence seq = DOTween.Sequence();
			seq.SetDelay(0.2f);

			for(int i = 0; i < offsets.Count; i++)
			{
				_targets.Add(ToUISpace(offsets[i].targetPosition));

				_origins.Add(ToUISpace(offsets[i].targetPosition));

				// Each leg after the first waits 0.75 s before moving; OnStart sets the facing,
				// and OnComplete applies the stopped pose.
				seq.Append(transform.DOLocalMove(_targets[i], offsets[i].stepDuration).SetEase(Ease.InCubic).SetDelay(i <= 0 ? 0f : 0.75f).OnComplete(AnimateStop).OnStart(UpdateAnimator));

				// blending to lower effort animation
				float duration = offsets[i].stepDuration;
				// Blend is leg length over 700, clamped: a 1400-unit leg gives 1 and a 140-unit
				// leg gives 0.2.
				float value = Mathf.Clamp01((_origins[i] - _targets[i]).magnitude / FULL_BLEND_STEP_LENGTH);

				// Insert places the blend tween at totalTime on the sequence's own timeline, apart
				// from the appended moves.
				seq.Insert(totalTime, DOTween.To(() => effectAnimator.GetFloat(BLEND_PARAMETER_NAME), (float v) => effectAnimator.SetFloat(BLEND_PARAMETER_NAME, v), value, duration).SetEase(Ease.InCubic));

				totalTime += offsets[i].stepDuration;

				// create mess
				CreateAffectedItems(boardView, offsets[i].affectedItems, _targets[i], totalTime);

				totalTime += 0.75f;
			}

			// The exit point is world x 1200 at the current local y, mapped to UI space and
			// appended as the final target.
			Vector3 end = ToUISpace(new Vector3(1200, base.transform.localPosition.y));

			_targets.Add(end);

			Vector3 endDelta = end - _origins[_origins.Count - 1];

			// The exit leg takes distance over 800 seconds; 400 units give 0.5 s.
			float mag = endDelta.magnitude / 800f;
			seq.Append(transform.DOLocalMove(end, mag).SetDelay(0.75f).OnStart(UpdateAnimator));
			var last = offsets[offsets.Count - 1].targetPosition;
			Vector3 delta = end - last;
			// The removal time is the GetDuration sum plus the world-space distance from the last
			// hit to the exit point, divided by 800.
			secondsUntilRemove = GetDuration(options) + delta.magnitude / 800;
			seq.Play();
		}

		private void UpdateAnimator()
		{
			// Adding 1 turns a zero horizontal delta into sign +1 rather than 0. The dominant axis
			// gets ±1 and the other ±0.3, so a delta of (-500, 100) sets horizontal -1 and
			// vertical 0.3.
			float x = (_targets[_currentIndex] - _origins[_currentIndex]).x + 1;
			float y = (_targets[_currentIndex] - _origins[_currentIndex]).y;
			if(Math.Abs(x) > Math.Abs(y))
			{
				effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(x));
				effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(y) * STOP_VALUE);
			}
			else
			{
				effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(x) * STOP_VALUE);
				effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(y));
			}

			// The index advances once per leg start, which is why AnimateStop reads _currentIndex
			// - 1.
			_currentIndex++;
		}

		private void AnimateStop()
		{
			// The same +1 keeps the leg's horizontal facing in the stopped pose; both axes drop to
			// ±0.3 and blend resets to 0.
			float x = (_targets[_currentIndex - 1] - _origins[_currentIndex - 1]).x + 1;
			float y = (_targets[_currentIndex - 1] - _origins[_currentIndex - 1]).y;

			effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(x) * STOP_VALUE);
			effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(y) * STOP_VALUE);
			effectAnimator.SetFloat(BLEND_PARAMETER_NAME, 0);
		}
			
		private void CreateAffectedItems(BoardView boardView, List<AcceptHailstormBoost.HailstormHitData.AffectedItem> dataList, Vector3 targetPosition, float delay)
		{
			// The list is cleared at each stop, so it holds only the latest stop's items.
			_affectedItems.Clear();

			foreach(var data in dataList)
			{
				var go = Instantiate(affectedItemPrefab);

				// Debris is parented to the board view and placed at the item's position mapped to
				// UI space.
				go.transform.SetParent(boardView.transform);
				go.transform.localPosition = ToUISpace(new Vector3(data.position.x, data.position.y));
				go.transform.localScale = Vector3.one;

				var item = go.GetComponent<HailstormAffectedItem>();

				item.Init(data, delay, targetPosition);

				_affectedItems.Add(item);
			}
		}

		/// <summary>
		/// The total is 0.2 plus stepDuration + 0.75 per hit, without the exit leg: two hits of 0.5
		/// s give 0.2 + 1.25 + 1.25 = 2.7.
		/// </summary>
		public override float GetDuration(IDictionary<string, object> options)
		{
			var offsets = (List<AcceptHailstormBoost.HailstormHitData>)options["hailstormHitData"];

			float totalTime = 0.2f;

			foreach(var data in offsets)
			{
				totalTime += data.stepDuration;
				totalTime += 0.75f;
			}
			return totalTime;
		}

		void OnDestroy()
		{
			affectedItemPrefab = null;
		}
	}
}
