/*
 * Builds a segmented progress bar with one segment per round, up to the round of the last card
 * reward, and marks filled segments and card markers. When Setup receives animate,
 * DoAnimateProgress fills the latest segment. It then copies the unlocked card marker, plays its
 * unlock animation and flies the copy to the collections target. A separate coroutine counts down
 * to the reset time in a label. Setup must run first, because the other methods read the lists and
 * values it stores.
 */
namespace Alsanor.Futurama
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using DG.Tweening;
  using DG.Tweening.Core;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;
  using static Collection;
  using Alsanor.Utils;

  public class CollectiblesProgressView : MonoBehaviour 
  {
    /// <summary>
    /// The last cardsUnlockInfo entry sets the segment count, so the list must be non-empty with
    /// its largest round last. cardUnlockedIndex indexes the card markers in bar order; a negative
    /// value means there is no card to animate.
    /// </summary>
    public class ViewData
    {
      public List<CardUnlockInfo> cardsUnlockInfo;
      public int roundsPlayed;
      public int numCardsToClaim;
      public int cardUnlockedIndex;
      public RectTransform collectionsTarget;

      /// <summary>
      /// Format string whose {0} receives the hh:mm:ss countdown.
      /// </summary>
      public string resetText;
      public DateTime resetTime;

      public bool animate;

      public bool doubleCardsEventActive;
    }

    public float collectiblesItemProgressWidth;
    public GameObject collectiblesProgressItemPrefab;
    public GameObject collectiblesProgressContainer;
    public GameObject cardReward;
    public Animation cardRewardAnimation;
    public TextMeshProUGUI collectiblesLabel;

    private List<CollectiblesProgressItem> _progressItems;
    private List<CollectiblesProgressCardView> _cards;

    private RectTransform _cardRewardTarget;
    private int _cardRewardIndex;

    private string _collectiblesResetText;
    private DateTime _collectiblesResetTime;

    private int _roundsPlayed;
    private Coroutine _updateTextCoroutine;

    private bool _animate;

    private IAudioService _audioService;

    /// <summary>
    /// World position the flying card heads for when no collections target is given. A given target
    /// is offset 100 units downward instead.
    /// </summary>
    private readonly Vector3 DEFAULT_CARD_TARGET = new Vector3(600, 400);
    private readonly Vector3 CARD_TARGET_OFFSET = new Vector3(0,-100);
    private const float ANIM_MOVE_DURATION = 1f;
    private const float ANIM_UNLOCK_DURATION = 1f;
    private const Ease ANIM_MOVE_EASE_X = Ease.InQuad;
    private const Ease ANIM_MOVE_EASE_UP_Y = Ease.Linear;
    private const Ease ANIM_MOVE_EASE_DOWN_Y = Ease.InCubic;
    /// <summary>
    /// The bar is laid out for 15 segments; with fewer rounds, each segment is widened by 15 /
    /// rounds.
    /// </summary>
    private const float DEFAULT_AMOUNT_PROGRESS_STEPS = 15f;

    private int _totalNumberOfRounds;

    private const float UP_FLIGHT_DURATION = 0.5f;
    private const float UP_FLIGHT_TARGET_Y = 50f;

    private const string UNLOCK_ANIMATION_NAME = "ProgressUnlockCard";
    private const string FLIGHT_ANIMATION_NAME = "ProgressFlightCard";

    public bool debug;

    public void Setup(ViewData data, IAudioService audioService)
    {
      if(data == null) {Log.Error("COLLECTIBLES PROGRESS : MISSING VIEW DATA", string.Empty);return;}
      _audioService = audioService;
      _progressItems = new List<CollectiblesProgressItem>();
      _cards = new List<CollectiblesProgressCardView>();

      _cardRewardTarget = data.collectionsTarget;
      _cardRewardIndex = data.cardUnlockedIndex;
      _collectiblesResetTime = data.resetTime;
      _collectiblesResetText = data.resetText;
      _roundsPlayed = data.roundsPlayed;

      _animate = data.animate;

      _totalNumberOfRounds = data.cardsUnlockInfo[(data.cardsUnlockInfo.Count-1)].numRoundsToUnlockCard;

      for(int i = 0; i < _totalNumberOfRounds; i++)
      {
        GameObject go = Instantiate<GameObject>(collectiblesProgressItemPrefab);
        RectTransform rectTransform = go.GetComponent<RectTransform>();
        rectTransform.SetParent(collectiblesProgressContainer.transform);
        rectTransform.localScale = Vector3.one;
        // Example with 5 rounds and width W: each segment becomes 3W wide and is spaced 3W apart.
        // Each is shifted by W, half of the 2W it gained, so segments sit at W, 4W, 7W and so on.
        float widthOffset = ((DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberOfRounds) - 1f) / 2f * collectiblesItemProgressWidth;
        rectTransform.anchoredPosition = new Vector3(((collectiblesItemProgressWidth / _totalNumberOfRounds) * DEFAULT_AMOUNT_PROGRESS_STEPS)*i + widthOffset, 0f, 0f);

        CollectiblesProgressItem item = go.GetComponent<CollectiblesProgressItem>();
        _progressItems.Add(item);
        // Segment i stands for round i + 1. When animating, the current round's segment stays
        // empty for DoAnimateProgress to fill: with 3 rounds played, segments 0 and 1 are full
        // instead of 0 to 2.
        if(_animate)
        {
          item.SetProgressComplete(data.roundsPlayed>(i+1));
        }
        else
        {
          item.SetProgressComplete(data.roundsPlayed>(i));
        }
        item.SetWidthScaleFactor(DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberOfRounds);

        int cardIndex = -1; 
        // If several entries unlock at the same round, the last one found wins.
        for(int j = 0; j < data.cardsUnlockInfo.Count; j++)
        {
          if(data.cardsUnlockInfo[j].numRoundsToUnlockCard == (i+1))
          {
            cardIndex = j;
          }
        }

        bool hasCard = (cardIndex != -1);
        item.SetCardActive(hasCard);
        item.doubleCardsEventIcon.SetActive(hasCard && data.doubleCardsEventActive);
        if(hasCard)
        {
          // A card counts as unlocked once roundsPlayed reaches its unlock round. When animating, it
          // must be strictly past it, since the latest card is unlocked by DoAnimateProgress.
          bool unlocked = _animate ? (data.roundsPlayed > data.cardsUnlockInfo[cardIndex].numRoundsToUnlockCard) : (data.roundsPlayed >= data.cardsUnlockInfo[cardIndex].numRoundsToUnlockCard);
          item.cardView.Init(data.cardsUnlockInfo[cardIndex].tierUnlockedMinimum, unlocked);
          // Markers are added in round order, which is the order cardUnlockedIndex refers to.
          _cards.Add(item.cardView);
        }
      }
    }

    IEnumerator DoUpdateText()
    {
      while(this.enabled)
      {
        // Runs while the component is enabled and refreshes every 0.2 seconds. Once the reset time
        // has passed, it hides the label and ends.
        TimeSpan timeSpan = _collectiblesResetTime.Subtract(Alsanor.ThreadSafe.Time.Now());
        if(timeSpan < TimeSpan.Zero)
        {
          collectiblesLabel.enabled = false;
          yield break;
        }
        // Each part is zero-padded to two digits, so 1 h 5 min 9 s gives 01:05:09. TimeSpan.Hours
        // excludes whole days, so one day and two hours shows as 02.
        string formattedTime = ((timeSpan.Hours >=10 ) ? string.Empty : "0") + timeSpan.Hours + ":" + ((timeSpan.Minutes >= 10 ) ? string.Empty : "0") + timeSpan.Minutes + ":" + ((timeSpan.Seconds >= 10 ) ? string.Empty : "0") + timeSpan.Seconds;
        collectiblesLabel.text = string.Format(_collectiblesResetText, formattedTime);
        yield return new WaitForSeconds(0.2f);
      }
      
    }

    public void SetShouldUpdateText(bool updateText)
    {
      // Stopping the previous coroutine keeps at most one countdown running. The label is
      // re-enabled below because the countdown disables it once time runs out.
      if(_updateTextCoroutine != null) {StopCoroutine(_updateTextCoroutine);}
      collectiblesLabel.gameObject.SetActive(updateText);
      if(updateText)
      {
        _updateTextCoroutine = StartCoroutine(DoUpdateText());
        collectiblesLabel.enabled = true;
      }
    }

    void Update()
    {
      // Inspector toggle that replays the unlock once and then clears itself.
      if(debug)
      {
        debug = false;
        AnimateUnlock();
      }
    }

    public void AnimateUnlock()
    {
      // With no card index nothing runs, not even the fill animation.
      if(_cardRewardIndex >= 0)
      {
        StartCoroutine(DoAnimateProgress());
      }
    }

    public IEnumerator DoAnimateProgress()
    {
      if(_animate)
      {
        //if we do not have completed all rounds we need to animate the fill and unlock card
        if( _roundsPlayed <= _progressItems.Count )
        {
          // Animates segment roundsPlayed - 1, so roundsPlayed must be at least 1 here. Once
          // roundsPlayed is past the last segment, no fill plays.
          int targetItem = _roundsPlayed-1;
          _audioService.Play(AudioId.CollectionsFillDailyCollectibleBar);
          yield return _progressItems[targetItem].DoAnimateProgress();
        }

        //If we unlocked a card, animate the flight and unlock
        if(_cardRewardIndex >= 0)
        {
          Sequence tween = DOTween.Sequence();

          //Copy card display
          CollectiblesProgressCardView cardView = cardReward.GetComponent<CollectiblesProgressCardView>();
          // The single cardReward object is reused as the copy: it is reset to the marker's tier
          // with the locked look, re-parented here and placed over the marker.
          cardView.Init(_cards[_cardRewardIndex].tier, false);
          Transform cardCopy = cardReward.GetComponent<Transform>();
          cardCopy.SetParent(this.transform);
          cardCopy.position = _cards[_cardRewardIndex].cardContent.transform.position;
          cardCopy.localScale = Vector3.one;
          cardCopy.gameObject.SetActive(true);

          //Play unlocking animation
          _audioService.Play(AudioId.CollectionsHitDailyCollectibleBarMilestone);
          cardRewardAnimation.Play(UNLOCK_ANIMATION_NAME);
          // The marker on the bar switches to its unlocked alpha while the copy plays its unlock
          // animation.
          _cards[_cardRewardIndex].SetUnlockStatus(true);

          // An extra sound plays when this round completes the whole bar.
          if(_roundsPlayed == _totalNumberOfRounds)
          {
            _audioService.Play(AudioId.CollectionsMaxOutDailyCollectibleBar);
          }
          yield return new WaitForSeconds(ANIM_UNLOCK_DURATION); 

          //Play flying animation
          ParticleSystem particles = cardCopy.GetComponentInChildren<ParticleSystem>();
          // Particles stay off during the flight and come back on arrival.
          particles.gameObject.SetActive(false);
          float upY = cardCopy.position.y + UP_FLIGHT_TARGET_Y ;
          var targetPosition = (_cardRewardTarget!=null) ? (_cardRewardTarget.position + CARD_TARGET_OFFSET) : DEFAULT_CARD_TARGET;
          // The copy rises 50 units on a linear ease, and the descent to the target's y is
          // appended after the rise. The X move is inserted at time 0, so it runs across the whole
          // flight.
          tween
          .Append(cardCopy.transform.DOMoveY(upY,UP_FLIGHT_DURATION).SetEase(ANIM_MOVE_EASE_UP_Y))
          .Append(cardCopy.transform.DOMoveY(targetPosition.y,UP_FLIGHT_DURATION).SetDelay(UP_FLIGHT_DURATION).SetEase(ANIM_MOVE_EASE_DOWN_Y))
          .Insert(0, cardCopy.transform.DOMoveX(targetPosition.x, ANIM_MOVE_DURATION).SetEase(ANIM_MOVE_EASE_X));

          tween.Play();
          cardRewardAnimation.Play(FLIGHT_ANIMATION_NAME);

          yield return new WaitForSeconds(ANIM_MOVE_DURATION);

          //Disable card when it's flight is done
          particles.gameObject.SetActive(true);
          // The first Image found under the copy is hidden while the particles stay visible. A
          // separate coroutine deactivates the copy ANIM_UNLOCK_DURATION later, so this coroutine
          // finishes without waiting.
          cardCopy.GetComponentInChildren<Image>().gameObject.SetActive(false);
          StartCoroutine(DelayedDisable(cardCopy.gameObject, ANIM_UNLOCK_DURATION));
        }
      }
    }

    IEnumerator DelayedDisable(GameObject obj, float delay)
    {
      yield return new WaitForSeconds(delay);
      obj.SetActive(false);
    }
  }
}
