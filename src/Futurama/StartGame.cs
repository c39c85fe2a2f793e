/*
 * Begins a round. It tracks the start, advances the tutorial if it has steps, stamps and saves the
 * user, and resets round flags. It plays the character's intro on the session's first play of the
 * level, then records the play. Without activated pregame boosts, the game-started signal fires
 * here. Magnets are then reactivated, and the board is either refilled or, when the ColorSort
 * boost is active, passed straight to PrepareNextMove.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.ThreadSafe;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class StartGame : Command
	{
		[Inject]
		public TrackSignal track { get; set; }
        [Inject]
        public ILevel level { get; set; }
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }
        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public GameStartedSignal gameStarted { get; set; }
		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }
		[Inject]
		public IViralSpread viralSpread { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public ITutorial tutorial { get; set; }
		[Inject]
		public HandleRefillingSignal handleRefill { get; set; }
		[Inject]
		public IBoard board { get; set;}
		[Inject]
		public IPregameBoost preGameBoost { get; set; }
		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set; }
		[Inject]
		public ISession session { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public ReactivateMagnetsSignal reactivateMagnets { get; set; }
		
		public override void Execute()	
		{
			TrackStartOfRound();
			if(tutorial.hasSteps)
			{
				advanceTutorial.Dispatch();
			}

			user.lastMatchAt = Time.EpochTime();
			bool withBackup = false;
			// The user is saved without a backup right after the match time is set.
			saveUser.Dispatch(withBackup);
			
			Dictionary<string, string> actionParams = new Dictionary<string, string>();
			actionParams.Add("name","Start");
            actionParams.Add("level", levelDataProvider.currentGlobalLevelIndex.ToString());
			PlaytestCloud.TrackEvent(actionParams);
			viralSpread.isSpreading = false;
			round.lastActionType = LastActionType.None;
			// canReshuffle allows one reshuffle per round. executedPostMoveActions starts true
			// before any move, and InitMove clears it on each move.
			round.canReshuffle = true;
			round.executedPostMoveActions = true;

            // This check must run before AddPlayedLevel, or the intro would never play.
            if (session.HasPlayedLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex) == false)
			{
				audioService.Play(AudioId.CharacterLevelStart, levelDataProvider.currentLevel.characterId);
			}

            session.AddPlayedLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

			// When any boost is active, gameStarted is not dispatched here.
			if(preGameBoost.activatedBoosts.Count <= 0)
			{
				gameStarted.Dispatch();
			}

			reactivateMagnets.Dispatch();
			
			// ColorSort skips the refill and prepares the first move at once.
			if(!preGameBoost.activatedBoosts.Contains(BoostType.ColorSort)) {
				handleRefill.Dispatch();
			} else {
				prepareNextMove.Dispatch();
			}
			
			// The name comparison runs after all startup work has been dispatched.
			Log.Assert(level.name == levelDataProvider.currentLevel.name, "GAME CONTEXT level AND levelDataProvider.currentLevel ARE OUT OF SYNC!", string.Empty);
		}

		private void TrackStartOfRound()
		{
			track.Dispatch(TrackingCallId.StartOfRound);
            int globalLevelIndex = this.levelDataProvider.currentGlobalLevelIndex;

			// Funnel ids step by 100 per level, so level 12 gives id 1200 and the name
			// level_12_start.
			int funnelEventID = globalLevelIndex * 100;
			string funnelEventName = "level_" + globalLevelIndex + "_start";
			trackFunnel.Dispatch(funnelEventID, funnelEventName);
		}



	}
}
