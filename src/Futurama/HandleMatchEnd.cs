/*
 * Closes out a finished round from its injected result and score. It records the result, then on a
 * win stores the score and stars and tracks the funnel; otherwise it takes a life if a level was
 * started. It may then update adaptive difficulty and collectibles, and unlocks achievements. It
 * then saves the user, tracks the end of the round, resets the pre-game boost and finally
 * dispatches GameEndedSignal.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class HandleMatchEnd : Command
	{
		[Inject]
		public LastRoundStatistics.Result result { get; set; }

		[Inject]
		public int score { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public TrackSignal track { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public UpdateAdaptiveDifficultySignal updateAdaptiveDifficulty { get; set; }

		[Inject]
		public IPregameBoost preGameBoost { get; set; }

		[Inject]
		public IAchievementsService achievementsService { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public HandleCollectiblesOnRoundEndSignal handleCollectiblesOnRoundEnd { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			int worldIndex = levelDataProvider.currentWorldIndex;
			int levelIndex = levelDataProvider.currentLevelIndex;

			lastRoundStatistics.result = result;
			// This is read before SetScore below, so it reflects the state before this round; for
			// a loss it is also true on any level the user has never scored.
			bool wonForTheFirstTime = !user.HasScore(worldIndex, levelIndex);
			bool beatsTutorial = settings.releaseDates.endOfContent.Previous() == levelDataProvider.currentWorldLevel;
			// The stored statistic is set only for a win, but the local flag above still triggers
			// the difficulty update after a loss on an unscored level.
			lastRoundStatistics.wonForTheFirstTime = wonForTheFirstTime && result == LastRoundStatistics.Result.Won;

			if(result == LastRoundStatistics.Result.Won)
			{
				int stars = levelDataProvider.currentLevel.GetStarsForScore(score);
				lastRoundStatistics.score = score;
				lastRoundStatistics.stars = stars;
				user.SetScore(worldIndex, levelIndex, score);
				user.SetStars(worldIndex, levelIndex, stars);
				TrackFunnel();
			}
			else if(user.didStartLevel)
			{
				// At full lives the refill timer starts now, so a loss from the maximum begins the
				// countdown to the next life; this happens even while unlimited lives are active.
				if (user.lives == lives.maxLives)
				{
					var currentTime = Alsanor.ThreadSafe.Time.EpochTime();
					user.nextLifeAt = currentTime + lives.livesRefillTimeSeconds;
				}

				if (!user.IsUnlimitedLivesActive())
				{
					user.lives -= 1;
				}
			}
			// Cleared for every result, so only the first match end after a level start can cost a
			// life.
			user.didStartLevel = false;

			if(wonForTheFirstTime || beatsTutorial)
			{
				updateAdaptiveDifficulty.Dispatch(result);

				if(result == LastRoundStatistics.Result.Won || result == LastRoundStatistics.Result.Lost)
				{
					handleCollectiblesOnRoundEnd.Dispatch();
				}
			}

			user.lastMatchAt = 0;

			HandleAchievements(worldIndex, levelIndex);

			bool onlyIfLoggedin = false;
			// False means the user is saved whether or not they are logged in.
			saveUser.Dispatch(onlyIfLoggedin);

			track.Dispatch(TrackingCallId.EndOfRound);

			preGameBoost.Reset();

			gameEnded.Dispatch();
		}

		private void TrackFunnel()
		{
			int level = levelDataProvider.currentGlobalLevelIndex;
			// Global level 12 gives step 1250 and the message level_12_won.
			int step = level * 100 + 50;
			string message = "level_" + level + "_won";
			trackFunnel.Dispatch(step, message);
		}

		private void HandleAchievements(int worldIndex, int levelIndex)
		{
			if(result == LastRoundStatistics.Result.Won)
			{
				if(user.GetTotalStarsForWorld(worldIndex) >= user.GetMaxStarsForWorld(worldIndex))
				{
					achievementsService.Unlock(AchievementID.MasteryWorld(worldIndex));
				}
				// levelIndex is zero-based here: in a world of 20 levels, winning index 19 unlocks
				// the beaten-world achievement.
				if(LevelDataProvider.LevelCountForWorld(worldIndex) == levelIndex + 1)
				{
					achievementsService.Unlock(AchievementID.BeatenWorld(worldIndex));
				}
			}
			else if(result == LastRoundStatistics.Result.Lost && worldIndex == 0 && levelIndex == 1)
			{
				achievementsService.Unlock("<ACHIEVEMENT_ID_FIRST_WORLD_LOSS>");
			}

			// These unlock only when the total equals one of the listed values exactly.
			switch(trackingService.totalRoundsPlayed)
			{
			case 1729:
				achievementsService.Unlock("<ACHIEVEMENT_ID_ROUNDS_PLAYED_1729>");
				break;
			case 1999:
				achievementsService.Unlock("<ACHIEVEMENT_ID_ROUNDS_PLAYED_1999>");
				break;
			}
		}
	}
}
