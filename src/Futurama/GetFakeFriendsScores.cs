using strange.extensions.command.impl;
using Alsanor.Futurama;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Adds a rival score for each rival whose highest reached world/level is past the current one.
	/// Rivals at or behind the player get no entry.
	/// </summary>
	public class GetFakeFriendsScores : Command
	{
		[Inject]
		public List<HighscoreItemData> scores {get;set;}

		[Inject]
		public ILevelDataProvider levelDataProvider {get;set;}

		[Inject]
		public GetFakeFriendsProgressSignal getFakeFriendsProgress {get;set;}

		[Inject]
		public ILocalizationService localizationService { get; set; }

		public override void Execute()
		{
			List<FriendProgressData> fakeFriendsList = new List<FriendProgressData>();
			// The signal's handler fills this list. It must be filled before the loop below reads
			// it, or no rival scores are added.
			getFakeFriendsProgress.Dispatch(fakeFriendsList);
	
			//random scores
			var random = new WhichmannHillRandom();
			//fixed seed: changing it changes every user's score list
			random.SetSeed(437163494);
			//absolute seed based on level index. Each level uses a different seed.
			random.JumpAhead(100 * levelDataProvider.currentGlobalLevelIndex);
			ILevel level = levelDataProvider.currentLevel;
			// Indices 0 to 2 are read below, so at least three star thresholds are required.
			Log.AssertFatal(level.starThresholds.Count > 2, "FAKE FRIENDS SCORES REQUIRES THREE ENTRIES FOR STARS LEVEL = " + levelDataProvider.currentLevel.name, string.Empty);
			// Integer math. With thresholds 1000/2000/3000: start = 1000 + 2000/3 = 1666, and end
			// = (int)(3000 * 1.07f) = 3210.
			int start = level.starThresholds[0] + 2 * (level.starThresholds[1] - level.starThresholds[0])/3;
			int end = (int)(level.starThresholds[2] *1.07f);
			Log.Debug(string.Format("FAKE FRIENDS SCORES RANGE: {0}-{1}", start, end));
			foreach(var friend in fakeFriendsList)
			{
				int randomScore = random.GetRandomRange(start, end + 1);
				// For example, 2347 becomes 2340, and the rival with NUMBER_NINE_MAN_ID then gets
				// 2349.
				randomScore = randomScore / 10 * 10; //round score down to an ending 10
				if(friend.id == FakeFriendsConstant.NUMBER_NINE_MAN_ID)
					randomScore += 9; //set score to ending 9
				// Only rivals strictly ahead of the current world/level are listed.
				if(new WorldLevelPair { world = friend.highestWorldIndex, level = friend.highestLevelIndex } > levelDataProvider.currentWorldLevel)
				{
					string name = localizationService.GetText(FakeFriendsConstant.GetCharacterNameLocalizationKey(friend.id));
					HighscoreItemData newRandomScoreItem = new HighscoreItemData
						{
							index = -1,
							name = name,
							score = randomScore,
							spriteId = friend.id,
							facebookId = string.Empty, //nobody would actually want to re-send an already passed score
							sendType = HighscoreItemData.FacebookSendType.None, //nobody would actually want to re-send an already passed score
							sendAvailable = false //nobody would actually want to re-send an already passed score
						};
					scores.Add(newRandomScoreItem);
				}
			}
		}
	}
}
