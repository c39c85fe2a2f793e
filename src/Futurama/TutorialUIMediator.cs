/*
 * Connects tutorial signals to the tutorial UI view. Step signals show a speech bubble with
 * localized text, while finish and game-end signals hide it. A touch on the view dispatches the
 * advance and hint-preparation signals. The last shown step is kept so orientation changes can
 * redraw it through RefreshView while the tutorial is active.
 */
using System;
using System.Linq;
using UnityEngine;
using Entitas;

namespace Alsanor.Futurama
{
	public class TutorialUIMediator : OrientatedMediator<ITutorialUIView>
	{
		/// <summary>
		/// The last step shown. HideTutorial sets it to null, which makes RefreshView hide the view
		/// instead of redrawing it.
		/// </summary>
		private TutorialViewData _currentTutorialData;

		// injected signals
		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }
		
		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public ShowFirstSessionEndAnimationSignal showFirstSessionEndAnimation { get; set; }

		[Inject]
		public PrepareHintSignal prepareHint { get; set; }

		protected override void WireUp()
		{
			showTutorialStep.AddListener(ShowTutorialStep);
			tutorialFinished.AddListener(HideTutorial);
			gameEnded.AddListener(OnGameEnded);
			tutorialInputCompleted.AddListener(OnTutorialInputCompleted);
			showFirstSessionEndAnimation.AddListener(ShowFirstSessionEndAnimation);
			view.onTouchToContinue += OnTouchContinue;
		}

		protected override void TearDown()
		{
			showTutorialStep.RemoveListener(ShowTutorialStep);
			tutorialFinished.RemoveListener(HideTutorial);
			gameEnded.RemoveListener(OnGameEnded);
			tutorialInputCompleted.RemoveListener(OnTutorialInputCompleted);
			showFirstSessionEndAnimation.RemoveListener(ShowFirstSessionEndAnimation);
			view.onTouchToContinue -= OnTouchContinue;
		}

		private void OnGameEnded()
		{
			HideTutorial();
		}

		public override void RefreshView()
		{
			if (tutorial.isActive && _currentTutorialData != null)
			{
				ShowTutorialStep(_currentTutorialData);
			}
			else
			{
				HideTutorial();
			}
		}

		private void OnTouchContinue()
		{
			advanceTutorial.Dispatch();
			prepareHint.Dispatch();
		}

		private void OnTutorialInputCompleted()
		{
			view.HideNonInstructorSpeechBubbles();
		}

		// private functions
		private void ShowTutorialStep(TutorialViewData data)
		{
			// save then set (so the current one does not get overwritten)

			TutorialViewData backupTutorialViewData = _currentTutorialData;
			_currentTutorialData = data;

			// The view stores the data and the text key is read back from it. A null or empty key
			// leaves the bubbles as they are.
			view.RefreshTutorial(data);
			if (view.currentViewData != null && !string.IsNullOrEmpty(view.currentViewData.text))
			{
				string text = localizationService.GetText(view.currentViewData.text);
				// First session means world 0 and level 0. Only then is the instructor bubble left
				// unpositioned, because the Show call's positioning flag is the negation of this
				// value.
				bool isFirstSession = (!(levelDataProvider.currentLevelIndex != 0 || levelDataProvider.currentWorldIndex != 0));
				view.Show(data.speaker, text, data.tapToContinue, !isFirstSession, GetInstructorPosition(), orientationService.currentOrientation);

				if(data.speaker == TutorialStep.Speaker.Instructor
					|| data.speaker == TutorialStep.Speaker.FirstSessionInstructor
					|| data.speaker == TutorialStep.Speaker.BossBattleInstructor)
				{
					// Typing audio plays only when the text differs from the previous step, so
					// redraws from RefreshView stay silent. The last argument is 0.025 per
					// character, e.g. 40 characters give 1.0.
					if(backupTutorialViewData == null || backupTutorialViewData.text != data.text)
					{
						float delay = 0.025f * text.Length;
						audioService.Play(AudioId.TextTyping, CharacterId.Default, -1, 0f, delay);
					}			
				}
			}
		}

		private Vector3 GetInstructorPosition()
		{
			Vector3 tutorialInstructorPosition = Vector3.zero;
			// iterate from top to bottom until we find an item that is not invisible
			for (int j = board.allIndicesByScreenPositionBottomLeftToTop.Count() - 1; j >= 0; j--)
			{
				int cellIndex = board.allIndicesByScreenPositionBottomLeftToTop[j];

				Entity item = board.GetItemAt(LayerId.Fields, cellIndex);
				// Invisible field cells are skipped; the first visible cell from the top sets the
				// position.
				if (item.HasComponent(CId.Invisible))
				{
					continue;
				}

				Vector2 cellPosition = board.GetScreenPos(cellIndex);
				// Only half the cell's screen y is used, with x at 0. If every cell is invisible,
				// the position stays at zero.
				tutorialInstructorPosition = new Vector3(0.0f, cellPosition.y / 2.0f);
				break;
			}

			return tutorialInstructorPosition;
		}

		protected override void OnOrientationChanged(ScreenOrientation newOrientation)
		{
			base.OnOrientationChanged(newOrientation);

			// Redraws the current step so the bubble offset matches the new orientation.
			RefreshView();
		}

		private void HideTutorial()
		{
			// reset
			_currentTutorialData = null;
			view.Hide();
		}

		private void ShowFirstSessionEndAnimation()
		{
			HideTutorial();
			// The tutorial is hidden first, then the end message plays with its localized text.
			view.ShowFirstSessionEndAnimation(localizationService.GetText("ui_tutorial_game_complete"));
		}
	}
}
