/*
 * Drives a card-claim screen by scheduling each visual phase as a step on one AnimationQueue:
 * optionally opening a purchased pack, dealing face-down card backs, flipping the front back to
 * reveal a card, then flying it into the collection overview and paying out duplicates. Each step
 * pairs a coroutine that ends by calling the step's Finish with a final-state action that stops
 * all coroutines and sets the end state directly. Init must run first, because it deals the backs
 * and later fires the init callback. After that, DisplayCard and ClaimCard clear the queue and
 * enqueue their own steps. _cardBacks is shared by every phase: index 0 is always the back being
 * revealed, and FinishRevealCard removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.UnityFramework;
using TMPro;
using Alsanor.Solvovio;

namespace Alsanor.Solvovio
{
	public class ClaimCardsView : WireableView, IClaimCardsView
	{
		private const float INITIAL_DELAY = 0.5f;
		private const float CARD_OPEN_DURATION = 0.5f;
		/// <summary>
		/// Horizontal spacing in anchored UI units between adjacent depth levels of the fanned card
		/// backs, used both when dealing and in MoveCardUp.
		/// </summary>
		private const int DISTANCE_BETWEEN_CARDS_X = 140;
		private const float DELAY_BETWEEN_CARDS = 0.05f;

		public GameObject packParticleSystem;
		public GameObject openPackParticleSystem;
		public Transform cardPackAnchor;
		public Animation flashAnimation;
		/// <summary>
		/// Pack prefab instance created by OpenCardPack and destroyed by FinishOpenCardPack; it is
		/// null whenever no pack is on screen.
		/// </summary>
		private GameObject _cardPackView;
		public GameObject claimTitleContainer;

		/// <summary>
		/// Single reusable card face created in Awake; each reveal re-parents it under the front
		/// card back and FinishRevealCard moves it back into cardContainer.
		/// </summary>
		private CardView _cardView;
		public GameObject duplicateStateContainer;
		public GameObject duplicateCashIcon;
		public TextMeshProUGUI duplicateCurrencyLabel;
		public GameObject cardPrefab;
		public GameObject cardContainer;
		public GameObject cardBackPrefab;
		public GameObject cardBackContainer;
		public GameObject collectionOverviewPrefab;
		public GameObject collectionOverviewContainer;

		public TextMeshProUGUI claimTitleLabel;
		public TextMeshProUGUI collectionsTitle;

		private CollectionOverview _collectionOverview;

		/// <summary>
		/// Face-down backs in deal order; index 0 is the centre card revealed next, and later
		/// entries fan out alternately right and left.
		/// </summary>
		private List<GameObject> _cardBacks = new List<GameObject>();

		public event Action onTap = delegate { };
		public event Action onClose = delegate { };
		public event Action<string> onCollectReward = delegate { };

		//----------  Animation  ----------//

		private AnimationQueue _animationQueue = new AnimationQueue();

		private AnimationQueue.IStep GetAddCardToCollectionAnimationStep(int targetIndex, CollectionViewData collectionData)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () =>
			{
				// The animated path only moves the card; marking the slot Collected and refreshing
				// the overview happen solely in the final-state overload below.
				StartCoroutine(FinishAddCardToCollection(step.Finish, targetIndex));
			};

			step.animationFinalState = () =>
			{
				StopAllCoroutines();
				FinishAddCardToCollection(targetIndex, collectionData);
			};

			step.autoContinue = true;
			return step;
		}

		/// <summary>
		/// With index 3 the target is x = -368 + 3*130 = 22 and y = -1065. The card shrinks to 0.2
		/// scale while moving, so it lands as a thumbnail in the overview's slot.
		/// </summary>
		private IEnumerator FinishAddCardToCollection(Action onFinished, int targetIndex)
		{
			Vector3 target = Vector3.zero;
			target.y = -1065;
			target.x = -368 + (targetIndex * 130);
			target.z = _cardView.gameObject.transform.localPosition.z;

			_cardView.gameObject.transform.DOLocalMove(target, CARD_OPEN_DURATION);
			_cardView.gameObject.transform.DOScale(Vector3.one * 0.2f, CARD_OPEN_DURATION);

			yield return new WaitForSeconds(CARD_OPEN_DURATION);

			onFinished();
		}

		/// <summary>
		/// Applies the collected result by hiding the card, writing Collected into the passed
		/// data's cardStates at targetIndex and re-initialising the overview from that data.
		/// </summary>
		private void FinishAddCardToCollection(int targetIndex, CollectionViewData collectionData)
		{
			_cardView.gameObject.SetActive(false);
			collectionData.cardStates[targetIndex] = Collection.Card.State.Collected;
			_collectionOverview.Init(collectionData, false);
		}


		private AnimationQueue.IStep GetFinishRevealingAnimationStep(bool showFinishEffect)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () =>
			{
				StartCoroutine(FinishCardRevealingRoutine(step.Finish, showFinishEffect));
			};

			step.animationFinalState = () =>
			{
				StopAllCoroutines();
			};

			return step;
		}

		/// <summary>
		/// The wait is the length returned by the overview's finish effect, or zero when no effect
		/// is requested.
		/// </summary>
		private IEnumerator FinishCardRevealingRoutine(Action onFinished, bool showFinishEffect)
		{
			float delay = 0;

			duplicateCashIcon.SetActive(false);
			claimTitleContainer.SetActive(false);

			if (showFinishEffect)
			{
				delay = _collectionOverview.ShowFinishEffect();
			}

			yield return new WaitForSeconds(delay);
			onFinished();

			// Once no backs remain, the view raises onTap itself, so the listener can advance
			// without another tap from the player.
			if (_cardBacks.Count == 0)
			{
				onTap();
			}
		}

		private AnimationQueue.IStep GetOpenCardPackAnimationStep(CardPack cardPack)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () =>
			{
				StartCoroutine(OpenCardPack(cardPack, step.Finish));
			};

			step.animationFinalState = () =>
			{
				StopAllCoroutines();
				FinishOpenCardPack();
			};

			step.autoContinue = true;
			return step;
		}

		private IEnumerator OpenCardPack(CardPack cardPack, Action onFinished)
		{
			// The pack prefab is loaded from Resources by the pack's id, so a pack whose id has no
			// matching prefab at that path cannot be shown.
			_cardPackView = (GameObject) Instantiate(Resources.Load($"Prefabs/UI/Collections/{cardPack.id}"));
			_cardPackView.transform.SetParent(cardPackAnchor);
			_cardPackView.transform.localPosition = new Vector3(0, 0, 0);
			// Placed at the anchor at zero scale; it stays invisible until its own Animation
			// plays.
			_cardPackView.transform.localScale = new Vector3(0, 0, 0);
			Animation packAnimation = _cardPackView.GetComponent<Animation>();

			yield return new WaitForSeconds(CARD_OPEN_DURATION);

			packParticleSystem.SetActive(true);
			yield return PlayAnimationAndWaitToFinish(packAnimation);
			packParticleSystem.SetActive(false);

			flashAnimation.Play();

			onFinished();
		}

		/// <summary>
		/// The do-while yields at least one frame before testing isPlaying, so a clip that has not
		/// started yet in the first frame is not treated as finished.
		/// </summary>
		private IEnumerator PlayAnimationAndWaitToFinish(Animation animation)
		{
			animation.Play();

			do
			{
				yield return null;
			} while (animation.isPlaying);
		}

		/// <summary>
		/// Final state of pack opening: removes the pack if present and switches from the
		/// closed-pack particles to the opened-pack particles.
		/// </summary>
		private void FinishOpenCardPack()
		{
			if (_cardPackView != null)
			{
				Destroy(_cardPackView);
				_cardPackView = null;
			}

			packParticleSystem.SetActive(false);
			openPackParticleSystem.SetActive(true);
		}

		private AnimationQueue.IStep GetRevealCardAnimationStep(CardView.ViewData viewData,
		                                                        CollectionViewData collectionData,
		                                                        ClaimState claimState)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () => { StartCoroutine(RevealCard(step.Finish, viewData, collectionData, claimState)); };
			step.animationFinalState = () =>
			{
				StopAllCoroutines();
				FinishRevealCard(claimState, collectionData);
			};

			return step;
		}

		private IEnumerator RevealCard(Action onFinished,
		                               CardView.ViewData viewData,
		                               CollectionViewData collectionData,
		                               ClaimState claimState)
		{
			InitRevealCard(viewData);
			openPackParticleSystem.SetActive(true);

			if (_cardBacks != null && _cardBacks.Count > 0)
			{
				// The card face is parented under the back already rotated -180 on Y, so when the
				// back turns -180 the face ends up facing forward. The face stays hidden until
				// 0.15 s into the flip. The back also grows to 1.3 and slides to x = 0.
				GameObject cardBack = _cardBacks[0];
				_cardView.transform.SetParent(cardBack.transform);
				_cardView.transform.localPosition = Vector3.zero;
				_cardView.transform.localScale = Vector3.one;
				_cardView.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
				_cardView.gameObject.SetActive(false);

				RectTransform cardBackTransform = cardBack.GetComponent<RectTransform>();
				cardBackTransform.DOLocalRotate(new Vector3(0, -180, 0), CARD_OPEN_DURATION);
				cardBackTransform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), CARD_OPEN_DURATION);
				cardBackTransform.DOAnchorPos(new Vector2(0, cardBackTransform.anchoredPosition.y), CARD_OPEN_DURATION);
			}

			// The overview is swapped when it shows another collection or is hidden: it slides
			// down to -270, is re-initialised with the new data and slides back to 0.
			bool needToShowdifferentCollection = _collectionOverview.id != collectionData.id ||
			                                     !_collectionOverview.gameObject.activeSelf;

			if (needToShowdifferentCollection)
			{
				_collectionOverview.transform.DOLocalMoveY(-270, 0.3f);
			}

			// Shifts the remaining backs inward during the flip; the revealed back at index 0 is
			// skipped by MoveCardBacks.
			MoveCardBacks(CARD_OPEN_DURATION);

			yield return new WaitForSeconds(0.15f);

			_cardView.gameObject.SetActive(true);

			if (needToShowdifferentCollection)
			{
				_collectionOverview.gameObject.SetActive(true);
				_collectionOverview.Init(collectionData, false);
				_collectionOverview.transform.DOLocalMoveY(0, 0.3f);
			}

			duplicateStateContainer.SetActive(claimState == ClaimState.Duplicate);
			claimTitleContainer.SetActive(claimState == ClaimState.Duplicate || claimState == ClaimState.New);
			// The title starts collapsed on X and widens to full width over 0.35 s, which is also
			// the step's last wait.
			claimTitleContainer.transform.localScale = new Vector3(0, 1, 1);
			claimTitleContainer.transform.DOScaleX(1, 0.35f);

			yield return new WaitForSeconds(0.35f);

			onFinished();
		}

		public void InitRevealCard(CardView.ViewData viewData)
		{
			duplicateStateContainer.SetActive(false);
			cardContainer.SetActive(false);
			duplicateCashIcon.SetActive(false);
			openPackParticleSystem.SetActive(false);

			_cardView.Setup(viewData);
			duplicateCurrencyLabel.text = viewData.hardCurrencyValue.ToString();
		}

		/// <summary>
		/// Snaps to the revealed state: the face goes back into cardContainer with identity
		/// rotation, and the front back is destroyed. It expects at least one entry in _cardBacks,
		/// which holds on the non-animated path too.
		/// </summary>
		public void FinishRevealCard(ClaimState claimState, CollectionViewData collectionData)
		{
			cardContainer.SetActive(true);

			//Reseting the cards values - This is done due to the reuse of the card views
			_cardView.transform.SetParent(cardContainer.transform);
			_cardView.transform.DOScale(Vector3.one, 0.1f);
			_cardView.transform.localPosition = Vector3.zero;
			_cardView.transform.localRotation = Quaternion.identity;

			duplicateStateContainer.SetActive(claimState == ClaimState.Duplicate);
			claimTitleContainer.SetActive(claimState == ClaimState.Duplicate || claimState == ClaimState.New);

			if (_collectionOverview.id != collectionData.id || !_collectionOverview.gameObject.activeSelf)
			{
				_collectionOverview.gameObject.SetActive(true);
				_collectionOverview.Init(collectionData, false);
				Vector3 localPos = _collectionOverview.transform.localPosition;
				_collectionOverview.transform.localPosition = new Vector3(localPos.x, 0, localPos.z);
			}

			Destroy(_cardBacks[0]);
			_cardBacks.RemoveAt(0);
		}

		/// <summary>
		/// Starts at 1 because entry 0 is the card currently being revealed and must not be
		/// repositioned.
		/// </summary>
		public void MoveCardBacks(float duration)
		{
			for (int i = 1; i < _cardBacks.Count; i++)
			{
				_cardBacks[i].GetComponent<MoveCardUp>().Execute(duration);
			}
		}

		private AnimationQueue.IStep GetRewardDuplicateAnimationStep(int targetIndex)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () => { StartCoroutine(RewardDuplicate(step.Finish, targetIndex)); };

			step.autoContinue = true;
			return step;
		}

		/// <summary>
		/// The cash icon starts under the claimed slot, for example index 2 gives x = -370 + 260 =
		/// -110 at y = -750. It then rises to y = 800 with an InBack ease while drifting to x = 300
		/// with InQuad. Both run together because the X tween is inserted at time 0.
		/// </summary>
		private IEnumerator RewardDuplicate(Action onFinished, int targetIndex)
		{
			duplicateCashIcon.SetActive(true);
			Vector3 target = Vector3.zero;
			target.y = -750;
			target.x = -370 + (targetIndex * 130);
			target.z = _cardView.gameObject.transform.localPosition.z;
			duplicateCashIcon.transform.localPosition = target;

			float duration = 1;

			Sequence tween = DOTween.Sequence();
			tween.Append(duplicateCashIcon.transform.DOLocalMoveY(800, duration).SetEase(Ease.InBack));
			tween.Insert(0.0f, duplicateCashIcon.transform.DOLocalMoveX(300, duration).SetEase(Ease.InQuad));

			tween.Play();

			yield return new WaitForSeconds(duration);

			onFinished();
		}

		private AnimationQueue.IStep GetShowCardsToClaimAnimationStep(float delay, int amountCards)
		{
			AnimationQueue.Step step = new AnimationQueue.Step();

			step.animation = () => { StartCoroutine(ShowCardsToClaim(step.Finish, delay, amountCards)); };

			step.autoContinue = true;
			return step;
		}

		/// <summary>
		/// Deals backs in a fan. i = 0 sits at x = 0 with scale 1.0; i = 1 gets depth ceil(0.5) = 1
		/// and goes to x = -140 at scale 0.9; i = 2 goes to x = 140 at 0.9; i = 3 gets depth 2 and
		/// goes to x = -280 at 0.8.
		/// </summary>
		private IEnumerator ShowCardsToClaim(Action onFinished, float startDelay, int amountCards)
		{
			float delay = 0;

			yield return new WaitForSeconds(startDelay);

			for (int i = 0; i < amountCards; i++)
			{
				var cardBack = ViewUtilitites.CreateChildObjectFromPrefab(cardBackPrefab, cardBackContainer);
				_cardBacks.Add(cardBack);
				// Each new back becomes the first sibling, so it draws behind the earlier ones and
				// the centre card stays on top.
				cardBack.transform.SetAsFirstSibling();

				RectTransform rectTrans = cardBack.GetComponent<RectTransform>();
				int depth = Mathf.CeilToInt(i / 2f);

				if (i % 2 == 0)
				{
					rectTrans.anchoredPosition = new Vector2(depth * DISTANCE_BETWEEN_CARDS_X, rectTrans.anchoredPosition.y);
				}
				else
				{
					rectTrans.anchoredPosition = new Vector2(-(depth * DISTANCE_BETWEEN_CARDS_X), rectTrans.anchoredPosition.y);
				}

				rectTrans.localScale = Vector3.one * 0.3f;

				float scaleValue = 1.0f - (depth * 0.1f);
				rectTrans.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), 0.2f);

				var moveCardUp = cardBack.AddComponent<MoveCardUp>();
				// MoveCardUp stores the raw deal index, not the halved depth, so its ceil(depth/2)
				// reproduces this position and each decrement moves one step inward.
				moveCardUp.depth = i;

				moveCardUp.direction = i % 2 != 0 ? -1 : 1;

				yield return new WaitForSeconds(DELAY_BETWEEN_CARDS);
			}

			yield return new WaitForSeconds(delay);

			onFinished();
			// The init callback is called only after every back has been dealt.
			_onInitComplete();
		}

		public string claimTitleText
		{
			set => claimTitleLabel.text = value;
		}
		
		public string collectionsTitleText
		{
			set => collectionsTitle.text = value;
		}

		private Action _onInitComplete;

		private void Awake()
		{
			// The card face and collection overview are created once here and reused for every
			// claim; both start hidden.
			GameObject cardView = ViewUtilitites.CreateChildObjectFromPrefab(cardPrefab, cardContainer);
			_cardView = cardView.GetComponent<CardView>();
			cardContainer.SetActive(false);
			GameObject collectionOverviewView = ViewUtilitites.CreateChildObjectFromPrefab(collectionOverviewPrefab, collectionOverviewContainer);

			_collectionOverview = collectionOverviewView.GetComponent<CollectionOverview>();
			_collectionOverview.transform.localPosition = Vector3.zero;
			_collectionOverview.headerLabel.gameObject.SetActive(false);

			_collectionOverview.gameObject.SetActive(false);
		}

		public void Init(int amountCards, CardPack purchasedPack, Action onInitComplete)
		{
			_onInitComplete = onInitComplete;
			// Subscribes on every Init; Reset and OnDestroy remove the handler again.
			_collectionOverview.onCollectReward += OnCollectReward;

			// Without a pack the backs appear after 0.3 s; after a pack opening they follow at
			// once.
			float initialDelay = 0.3f;

			if (purchasedPack != null)
			{
				_animationQueue.Add(GetOpenCardPackAnimationStep(purchasedPack));
				initialDelay = 0.0f;
			}

			_animationQueue.Add(GetShowCardsToClaimAnimationStep(initialDelay, amountCards));
			_animationQueue.Play();
		}

		/// <summary>
		/// With animate false the reveal jumps directly to its end state with no queue, and any
		/// queued steps stay in place.
		/// </summary>
		public void DisplayCard(CardView.ViewData viewData,
		                        CollectionViewData collectionData,
		                        ClaimState claimState,
		                        bool animate)
		{
			if (animate)
			{
				_animationQueue.Clear();
				_animationQueue.Add(GetRevealCardAnimationStep(viewData, collectionData, claimState));
				_animationQueue.Play();
			}
			else
			{
				InitRevealCard(viewData);
				FinishRevealCard(claimState, collectionData);
			}
		}

		public void ClaimCard(CardView.ViewData viewData,
		                      CollectionViewData collectionData,
		                      int cardTargetIndex,
		                      ClaimState claimState)
		{
			duplicateCashIcon.SetActive(false);

			_animationQueue.Clear();

			_animationQueue.Add(GetAddCardToCollectionAnimationStep(cardTargetIndex, collectionData));

			if (claimState == ClaimState.Duplicate)
			{
				_animationQueue.Add(GetRewardDuplicateAnimationStep(cardTargetIndex));
			}

			// The finish effect plays only for a non-duplicate card whose collection reports
			// canClaim.
			_animationQueue.Add(GetFinishRevealingAnimationStep(claimState != ClaimState.Duplicate &&
			                                                    collectionData.canClaim));

			_animationQueue.Play();
		}

		public void OnTap()
		{
			// While the queue is running, a tap goes to Next on the queue and onTap is not raised.
			if (_animationQueue.state == AnimationQueue.State.Running)
			{
				_animationQueue.Next();
				return;
			}

			onTap();
		}

		private void OnCollectReward(string rewardId)
		{
			onCollectReward(rewardId);
		}

		public void Close()
		{
			onClose();
		}

		private void OnDestroy()
		{
			_collectionOverview.onCollectReward -= OnCollectReward;
		}

		/// <summary>
		/// Returns the view to its pre-Init state: it empties the queue, replaces the init callback
		/// with a no-op, unsubscribes from the overview and destroys all dealt backs.
		/// StopAllCoroutines also halts any step that is still running.
		/// </summary>
		public void Reset()
		{
			_animationQueue.Clear();
			_onInitComplete = () => { };
			_collectionOverview.onCollectReward -= OnCollectReward;
			_collectionOverview.headerLabel.gameObject.SetActive(false);
			_collectionOverview.gameObject.SetActive(false);
			StopAllCoroutines();
			cardBackContainer.transform.RemoveAllChildren();
			_cardBacks.Clear();
			openPackParticleSystem.SetActive(false);
		}

		public enum ClaimState
		{
			Duplicate,
			New,
			Old
		}

		/// <summary>
		/// Per-back helper added at deal time. Each Execute moves the back one depth level closer
		/// to the centre on its own side, resizing it to match.
		/// </summary>
		public class MoveCardUp : MonoBehaviour
		{
			public int depth;
			public float direction;

			public void Execute(float duration)
			{
				// For a back dealt at i = 3 (x = -280), the depth drops to 2 and ceil(2/2) = 1
				// gives x = -140 at scale 0.9. A back with depth 1 drops to 0 and reaches the
				// centre at scale 1.0.
				depth -= 1;

				var rectTransform = GetComponent<RectTransform>();
				int newDepth = Mathf.CeilToInt(depth / 2f);
				Vector2 targetPos = new Vector2(direction * newDepth * DISTANCE_BETWEEN_CARDS_X, rectTransform.anchoredPosition.y);
				rectTransform.DOAnchorPos(targetPos, duration).SetEase(Ease.InOutQuad);

				float newScaleValue = 1.0f - (newDepth * 0.1f);
				Vector3 newScale = new Vector3(newScaleValue, newScaleValue, newScaleValue);
				rectTransform.DOScale(newScale, duration).SetEase(Ease.OutBounce);
			}
		}
	}
}
