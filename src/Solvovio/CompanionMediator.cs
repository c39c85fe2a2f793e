/*
 * Links the companion model to its view during a round. It listens for round start, game messages,
 * scored charges and, on levels without a boss, companion updates, and keeps the view's state,
 * charge bar and description bubble in step with the model. Presses from the view drive activation
 * and cancelling, which change the companion state, the game phase and the tutorial and send
 * target and hint signals. For color-changing companions it also chooses the color named in the
 * bubble from the objectives and the board. View handlers are attached in WireUp and removed in
 * TearDown, apart from the signal listeners in OnRegister and OnRemove.
 */
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class CompanionMediator : OrientatedMediator<ICompanionView>
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public StartGameSignal startGameSignal { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public GetCompanionTargetsSignal getCompanionTargets { get; set; }

        [Inject]
        public MarkTargetsSignal markTargets { get; set; }

        [Inject]
        public ResetTargetsSignal resetTargets { get; set; }

        [Inject]
        public ShowTutorialStepSignal showTutorialStep { get; set; }

        [Inject]
        public TutorialFinishedSignal tutorialFinished { get; set; }

        [Inject]
        public CompanionUpdatedSignal companionUpdated { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public PrepareHintSignal prepareHint { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public AdvanceTutorialSignal advanceTutorial { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ShowGameMessageSignal showGameMessage { get; set; }

        [Inject]
        public GameEndedSignal gameEndedSignal { get; set; }

        [Inject]
        public CompanionChargeScoredSignal companionChargeScored { get; set; }

        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public IEvents events { get; set; }

        // The keys are stupid, but they relate directly to the spriteasset IDs on the text render
        private readonly Dictionary<ColorId, int> _inlineSpriteMap = new Dictionary<ColorId, int>
        {
            {ColorId.Color0, 5},
            {ColorId.Color1, 0},
            {ColorId.Color2, 4},
            {ColorId.Color3, 2},
            {ColorId.Color4, 1},
            {ColorId.Color5, 3}
        };

        /// <summary>
        /// Set when the view is shown and cleared on game end; WireUp reads it to show a newly
        /// wired view at once when the round is already running.
        /// </summary>
        private bool _isVisible;

        public override void OnRegister()
        {
            startGameSignal.AddListener(OnRoundStart);
            showGameMessage.AddListener(OnShowGameMessage);
            companionChargeScored.AddListener(OnCompanionChargeScored);

            // The same hasBoss test guards removal in OnRemove, so the two must stay matched; boss
            // levels never refresh the companion from CompanionUpdatedSignal.
            if (!level.hasBoss)
            {
                companionUpdated.AddListener(OnCompanionUpdated);
            }

            base.OnRegister();
        }

        public override void OnRemove()
        {
            startGameSignal.RemoveListener(OnRoundStart);
            showGameMessage.RemoveListener(OnShowGameMessage);
            companionChargeScored.RemoveListener(OnCompanionChargeScored);

            if (!level.hasBoss)
            {
                companionUpdated.RemoveListener(OnCompanionUpdated);
            }

            base.OnRemove();
        }

        protected override void WireUp()
        {
            view.activateCompanion += OnActivating;
            view.cancelCompanion += OnCancel;

            // This listener follows the view's lifetime rather than the mediator's and is removed
            // in TearDown.
            gameEndedSignal.AddListener(OnGameEnded);

            view.Init(level.hasBoss);

            // Boss levels get no character instance here and no state refresh in ShowView.
            if (!level.hasBoss)
            {
                view.InstatiateCharacter(level.characterId, level.characterSkin);
            }
            
            if (_isVisible)
            {
                ShowView();
            }
        }

        private void ShowView()
        {
            if (!level.hasBoss)
            {
                // Refreshes state, charge and bubble before the view appears, so its first frame
                // does not show old values.
                OnCompanionUpdated();
            }
            
            view.Show();
            _isVisible = true;

            view.SetEventActive(events.currentEventType == EventTypeId.DoubleCompanionCharge);

            // A level with no companion type still shows the view, but its button is disabled and
            // ShowProgress leaves the bar untouched.
            if (level.companionType == CompanionTypeId.None)
            {
                view.DisableCompanionButton();
            }
        }

        protected override void TearDown()
        {
            view.activateCompanion -= OnActivating;
            view.cancelCompanion -= OnCancel;
            gameEndedSignal.RemoveListener(OnGameEnded);
        }

        private void OnCompanionChargeScored(int score)
        {
            view.ShowCompanionScoreEffect(score);
        }

        private void OnCompanionUpdated()
        {
            UpdateCompanionState();
            ShowProgress();
            ShowBubble();
        }

        private void OnRoundStart()
        {
            ShowView();
        }

        private void OnGameEnded()
        {
            view.Hide();
            _isVisible = false;
        }

        private void UpdateCompanionState()
        {
            TutorialStep currentStep = tutorial.GetCurrentStep();
            bool showArrow = currentStep != null && currentStep.showArrow;

            view.UpdateState(companion.state, showArrow);
        }

        private void ShowProgress()
        {
            if (level.companionType != CompanionTypeId.None)
            {
                // A Ready companion is shown as fully charged (1) whatever its chargeLevel; other
                // states show chargeLevel as is.
                float chargeLevel = companion.state != CompanionState.Ready ? companion.chargeLevel :  1f;
                view.ShowProgress(chargeLevel);
            }
        }

        private void ShowBubble()
        {
            // The bubble appears only in the Activated state; otherwise the view receives an empty
            // description.
            var showBubble = companion.state == CompanionState.Activated;
            var description = string.Empty;

            var showCancelButton = companion.isCancelable;

            if (showBubble)
            {
                ColorId replacedColor = ReplaceColorIfNotPresentAndNeededAndOnBoard();
                // The chosen color is written back to the companion, so the model holds the color
                // that the bubble names.
                companion.currentColor = replacedColor;

                var colorSpriteMapping = string.Empty;

                if (_inlineSpriteMap.ContainsKey(replacedColor))
                {
                    // The inline tag uses the mapped sprite ID, e.g. Color0 gives "sprite=5"; an
                    // unmapped color leaves the tag empty.
                    colorSpriteMapping = "sprite=" + _inlineSpriteMap[replacedColor];
                }

                // With a positive movesAmount the text gets two arguments, moves first and then
                // the sprite tag; otherwise only the sprite tag is passed.
                if (companion.movesAmount > 0)
                {
                    description = localizationService.GetText(companion.descriptionLocalizationKey,
                    companion.movesAmount, colorSpriteMapping);
                }
                else {
                    description = localizationService.GetText(companion.descriptionLocalizationKey, colorSpriteMapping);                
                }

                showCancelButton &= !(companion.state == CompanionState.Running);
            }

            view.ShowBubble(showBubble, description, showCancelButton);
        }

        /// <summary>
        /// Only ColorChanger companions can change color, and the checks run in priority order.
        /// Example: if the current color is Color2, no objective uses it, and the board holds
        /// Color1 and Color3 with only Color3 in an objective, the result is Color3. With no
        /// objective color on the board, Color2 is kept if it is present, else the first board
        /// color in enumeration order is used. An empty board, or any other companion type, returns
        /// the current color.
        /// </summary>
        private ColorId ReplaceColorIfNotPresentAndNeededAndOnBoard()
        {
            if (level.companionType == CompanionTypeId.ColorChanger)
            {
                ColorId replacedColor = companion.currentColor;
                ColorId color;

                var colorCounts = GetColorCountsOnBoard();

                // Color is needed for an objective -> don't replace
                if (IsNeededInObjectives(replacedColor))
                {
                    return replacedColor;
                }

                // Color is not needed for any objective -> take one that is on the board
                foreach (var colorCount in colorCounts)
                {
                    color = colorCount.Key;

                    if (IsNeededInObjectives(color))
                    {
                        return color;
                    }
                }

                // No color is needed and color is on the board -> don't replace
                if (colorCounts.ContainsKey(replacedColor))
                {
                    return replacedColor;
                }

                // Color is not on the board and none is needed -> just take one from the board
                foreach (var colorCount in colorCounts)
                {
                    color = colorCount.Key;

                    if (colorCounts.ContainsKey(color))
                    {
                        return color;
                    }
                }
            }

            return companion.currentColor;
        }

        /// <summary>
        /// True if any color winning condition lists the color; with no conditions it is always
        /// false.
        /// </summary>
        private bool IsNeededInObjectives(ColorId colorId)
        {
            IList<ColorWinningCondition> colorWinningConditions = level.colorWinningConditions;

            foreach (ColorWinningCondition colorWinningCondition in colorWinningConditions)
            {
                if (colorWinningCondition.colors.Contains(colorId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts items per color over board.count slots of the Items layer; entities without an
        /// ItemColor component are skipped, so the dictionary holds only colors actually present.
        /// </summary>
        private IDictionary<ColorId, int> GetColorCountsOnBoard()
        {
            Dictionary<ColorId, int> colorCounts = new Dictionary<ColorId, int>();

            for (int i = 0; i < board.count; i++)
            {
                var entity = board.GetItemAt(LayerId.Items, i);

                if (entity.HasComponent(CId.ItemColor))
                {
                    var colorId = entity.GetComponent<ItemColor>(CId.ItemColor).id;

                    if (!colorCounts.ContainsKey(colorId))
                    {
                        colorCounts[colorId] = 0;
                    }

                    colorCounts[colorId] += 1;
                }
            }

            return colorCounts;
        }

        /// <summary>
        /// A press during the BuyBoost phase first resumes the game and dispatches "!BackToGame".
        /// The phase is read again afterwards, so activation goes ahead only if it is
        /// ReceivingInput at that point.
        /// </summary>
        private void OnActivating()
        {
            if (phases.currentType == PhaseType.BuyBoost)
            {
                resumeGame.Dispatch();
                managedViewEvent.Dispatch("!BackToGame");
            }

            if (phases.currentType == PhaseType.ReceivingInput)
            {
                // The state is set before ShowBubble because ShowBubble shows the bubble only in
                // the Activated state.
                companion.state = CompanionState.Activated;
                ShowBubble();

                // Auto companions move the game straight into the ActivatingCompanion phase;
                // others leave the phase unchanged here.
                if (companion.inputType == CompanionInputType.Auto)
                {
                    phases.Enter(PhaseType.ActivatingCompanion);
                }

                advanceTutorial.Dispatch();
                resetHint.Dispatch();
                companionUpdated.Dispatch();

                // The same list instance is dispatched to getCompanionTargets and then to
                // markTargets, so whatever the first signal adds is what gets marked.
                var targets = new List<int>();
                getCompanionTargets.Dispatch(targets);
                markTargets.Dispatch(targets);

                audioService.Play(AudioId.CompanionButtonPress);
                audioService.Play(AudioId.CharacterSelected, level.characterId);
            }
        }

        private void OnCancel()
        {
            audioService.Play(AudioId.CompanionCancelButtonPressed);

            resetTargets.Dispatch();
            companion.state = CompanionState.Ready;

            phases.Enter(PhaseType.ReceivingInput);
            prepareHint.Dispatch();

            // Only when a step is current and is not repeatEndless is the tutorial decremented
            // twice and then advanced once; endless steps and the no-step case are left alone.
            if (tutorial.GetCurrentStep() != null && !tutorial.GetCurrentStep().repeatEndless)
            {
                tutorial.DecrementStep();
                tutorial.DecrementStep();
                advanceTutorial.Dispatch();
            }

            // This refresh shows the Ready state with a full bar and hides the bubble, since Ready
            // is not Activated.
            OnCompanionUpdated();
        }

        private void OnShowGameMessage(GameMessageType type, int messageLevel)
        {
            if (type == GameMessageType.Celebration)
            {
                // One random index drives both the celebration sound and the animation so they
                // match; other message types are ignored.
                int animationVariation = SeededRandom.NextInt(view.celebrationAnimationsCount);

                audioService.Play(AudioId.CharacterCelebration, level.characterId, animationVariation);
                view.PlayCelebrationAnimation(animationVariation);
            }
        }
    }
}
