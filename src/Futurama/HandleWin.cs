/*
 * Handles a won round in three timed steps. First it tracks the win and resets boosts and hints.
 * Next it polls on every slow update until nothing asks to hold the last hurrah, or until more
 * than three seconds pass. Finally it shows the win screen and starts the last hurrah 1.8 seconds
 * later, staying retained until that start is dispatched.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandleWin : HandleScreenFlow
	{
		const float MAX_DELAY_TIME = 3;
		[Inject]
		public StartLastHurrahSignal startLastHurrah { get; set; }
		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }
		[Inject]
		public ShouldDelayLastHurrahSignal shouldDelayLastHurrah { get; set; }
		[Inject]
		public SlowUpdateSignal slowUpdate { get; set;}
		[Inject]
		public IGamePhases gamePhases { get; set; }
		[Inject]
		public DeductPregameBoostsSignal deductPregameBoosts { get; set; }
		[Inject]
		public ICompanion companion { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public ResetHintSignal resetHint { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		[Inject]
		public GameWonSignal gameWon { get; set; }


		private float _currentDelay;
		
		public override void Execute()
		{
			Dictionary<string, string> actionParams = new Dictionary<string, string>();
			actionParams.Add("name","Won");
			actionParams.Add("level", levelDataProvider.currentGlobalLevelIndex.ToString());
			actionParams.Add("score", lastRoundStatistics.score.ToString());
			// Moves left is the level's maxMoves minus the moves used, so 20 minus 14 gives 6.
			actionParams.Add("movesLeft",
								(	levelDataProvider.currentLevel.maxMoves - lastRoundStatistics.moves
								).ToString());
			PlaytestCloud.TrackEvent(actionParams);
			gameWon.Dispatch();
			deductPregameBoosts.Dispatch();
			resetHint.Dispatch();
			_currentDelay = 0;
			slowUpdate.AddListener(OnSlowUpdate);
			phases.Enter(PhaseType.WaitToStartLastHurrah);
			// Retain keeps the command alive for the listener and the delayed callback, and
			// StartLastHurrah releases it.
			Retain();
		}

		void OnSlowUpdate(float delta)
		{
			_currentDelay += delta;
			ReturnValue<bool> delay = new ReturnValue<bool>();
			// Listeners set the value to true to ask for a delay. If none do, it stays false and
			// the wait ends on the first update.
			delay.value = false;
			shouldDelayLastHurrah.Dispatch(delay);

			// The delay builds up from the deltas. With updates of 0.5, the cap is first passed on
			// the seventh update, at 3.5.
			if (delay.value == false || _currentDelay > MAX_DELAY_TIME)
			{
				// The listener is removed before continuing, so Continue runs once.
				slowUpdate.RemoveListener(OnSlowUpdate);
				Continue();
			}
		}

		void Continue()
		{
			managedViewEvent.Dispatch("Game!Won");
			delayedExecution.Dispatch(1.8f, StartLastHurrah);
		}

		void StartLastHurrah()
		{
			companion.LevelWin();
			startLastHurrah.Dispatch();
			Release();
		}
	}
}
