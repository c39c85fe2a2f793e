/*
 * Shows the round's score, moves, objectives and game message, and turns changes in score,
 * objective progress and scored items into one-off events. Init must run before a round's first
 * refresh: it sets the star thresholds and separator and zeroes both counters. RefreshScore and
 * RefreshObjectiveProgress compare each new value with those counters, so every star and every
 * completed objective is reported once per round. Fly-ups run as coroutines that raise a begin
 * event, wait, then raise an end event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The in-round HUD layout: score, moves left, the objectives, the game message and the pause
    /// button. It reports each star threshold the score passes, each objective that completes and
    /// each objective fly-up while it is in the air.
    /// </summary>
    public class GameHUDView : WireableView, IGameHUDView
    {
        /// <summary>
        /// Empty default handlers let every event be raised without a null check, even with no
        /// listener.
        /// </summary>
        public event Action onPause = delegate { };
        public event Action onObjectiveFlyUpBegin = delegate { };
        public event Action onObjectiveFlyUpEnd = delegate { };
        public event Action onObjectiveCompleted = delegate { };
        public event Action<int> onStarReached = delegate { };

        public TextMeshProUGUI scoreLabel;
        public TextMeshProUGUI movesLabel;
        public TextMeshProUGUI movesCaptionLabel;
        public TextMeshProUGUI gameMessageLabel;
        public GameObject movesWarning;
        public GameObject eventBadge;
        public ObjectiveCollectionView objectivesRoot;
        public Button pauseButton;

        /// <summary>
        /// Thresholds are checked in list order. The loop stops at the first one not yet reached,
        /// so a later threshold only counts once the earlier ones have.
        /// </summary>
        private IList<int> _starPositions = new List<int>();
        private string _thousandsSeparator = string.Empty;
        private int _starsReached;
        private int _objectivesCompleted;

        public string movesText
        {
            set { movesCaptionLabel.text = value; }
        }

        public bool animationsActive { get; set; }

        /// <summary>
        /// A boss battle has its own HUD for the objectives, so this one hides them.
        /// </summary>
        public void Init(bool isBossBattle, IList<int> starPosition, string thousandsSeparator, bool eventActive)
        {
            _starPositions = starPosition;
            _thousandsSeparator = thousandsSeparator;
            // Zeroing both counters lets a new round report its stars and objectives again.
            _starsReached = 0;
            _objectivesCompleted = 0;
            objectivesRoot.gameObject.SetActive(!isBossBattle);
            eventBadge.SetActive(eventActive);
        }

        public void RefreshScore(int score, bool animated)
        {
            scoreLabel.text = Utils.NumberHelpers.FormatWithThousandsSeparator(score, _thousandsSeparator);
            // For thresholds [1000, 2500, 4000] and a first score of 3000, this raises
            // onStarReached(1) and then (2), and stops at 4000. A lower score later takes no star
            // back.
            while (_starsReached < _starPositions.Count && score >= _starPositions[_starsReached])
            {
                _starsReached++;
                onStarReached(_starsReached);
            }
        }

        public void RefreshObjectiveProgress(List<ObjectiveProgress> progress, bool animated)
        {
            objectivesRoot.UpdateProgressViews(progress, animated);
            int completed = 0;
            foreach (var objective in progress)
            {
                if (objective.isComplete)
                {
                    completed++;
                }
            }
            // Fires once per newly completed objective. If the completed count goes from 1 to 3,
            // two events fire and the counter ends at 3. The count never goes down.
            for (; _objectivesCompleted < completed; _objectivesCompleted++)
            {
                onObjectiveCompleted();
            }
        }

        public void RefreshMoves(string moves, bool isWarning, bool animated)
        {
            movesLabel.text = moves;
            movesWarning.SetActive(isWarning);
        }

        /// <summary>
        /// A scored item that flies up is in the air for its delay and fly-up duration.
        /// </summary>
        public void ObjectiveItemScored(ObjectiveScored objectiveScored)
        {
            if (objectiveScored.flyUp)
            {
                // Each scored fly-up starts its own coroutine, so overlapping fly-ups raise
                // overlapping begin and end pairs.
                StartCoroutine(DoFlyUp(objectiveScored.delay + objectiveScored.objectiveFlyUpDuration));
            }
        }

        IEnumerator DoFlyUp(float duration)
        {
            onObjectiveFlyUpBegin();
            yield return new WaitForSeconds(duration);
            onObjectiveFlyUpEnd();
        }

        public void ShowGameMessage(string text, GameMessageType type)
        {
            gameMessageLabel.text = text;
            gameMessageLabel.gameObject.SetActive(true);
        }

        public void SetPauseButtonActive(bool active)
        {
            pauseButton.interactable = active;
        }

        public void OnPause()
        {
            onPause();
        }
    }
}
