/*
 * Simulates fake friends' progress with a fixed-seed generator and appends one FriendProgressData
 * per fake friend to the injected list. The simulation runs up to the fake friends' configured
 * world and level, capped at MIN_DISTANCE_TO_END_OF_CONTENT levels before the end of content. The
 * fixed seed and a fixed random budget per level make a given level count produce the same
 * positions each run.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {

	public class GetFakeFriendsProgressData : Command {
		public GetFakeFriendsProgressData() : base () {}

		[Inject] public List<FriendProgressData> progressData {get;set;}
		[Inject] public IFakeFriends fakeFriends {get;set;}
		[Inject] public ISettings settings {get;set;}

		public override void Execute() {
			var maxProgress = LevelDataProvider.CalculateGlobalLevelIndex (fakeFriends.worldLevelProgress.world, fakeFriends.worldLevelProgress.level);
			var endOfContent = settings.releaseDates.endOfContent;
			var dynamicAmount = LevelDataProvider.CalculateGlobalLevelIndex (endOfContent.world, endOfContent.level) - FakeFriendsConstant.MIN_DISTANCE_TO_END_OF_CONTENT;
			// For example, if the end of content's global index is 100, dynamicAmount is 75 and
			// the simulation stops at 75 levels at most.
			maxProgress = System.Math.Min(maxProgress, dynamicAmount);

			var randomMetaMap = new Alsanor.Utils.WhichmannHillRandom ();
			randomMetaMap.SetSeed (FakeFriendsConstant.RANDOM_SEED_META_MAP);

			// Every friend starts at 1. Level 0 overwrites these, and if maxProgress is 0 they
			// stay 1 before MIN_LEVEL is applied.
			var userProgress = new List<int> (FakeFriendsConstant.AMOUNT_FAKE_FRIENDS);
			for (var i = 0; i < FakeFriendsConstant.AMOUNT_FAKE_FRIENDS; i++) {
				userProgress.Add (1);
			}

			var randomStepsLength = FakeFriendsConstant.RANDOM_STEPS.Length;

			for (int levelIndex = 0; levelIndex < maxProgress; levelIndex++) {
				var uniqueRandomCalls = 0;
				for (var j = 0; j < FakeFriendsConstant.AMOUNT_FAKE_FRIENDS; j++) {
					// Level 0 picks start positions. Each later level adds two RANDOM_STEPS draws.
					if (levelIndex == 0) { //first level characters are seperated
						userProgress [j] = FakeFriendsConstant.STARTING_POSITIONS [randomMetaMap.GetRandomRange (0, FakeFriendsConstant.STARTING_POSITIONS.Length)];
						uniqueRandomCalls = uniqueRandomCalls + 1;
					} else {
						userProgress [j] = userProgress [j] + (FakeFriendsConstant.RANDOM_STEPS[randomMetaMap.GetRandomRange(0, randomStepsLength)] + FakeFriendsConstant.RANDOM_STEPS[randomMetaMap.GetRandomRange(0, randomStepsLength)]);
						uniqueRandomCalls = uniqueRandomCalls + 2;
					}
				}

				// Level 0 uses 15 draws and passes 85, and each later level uses 30 and passes 70.
				// Every level is meant to span RANDOM_SKIP_META_MAP positions, so raising
				// maxProgress appends levels without changing earlier ones.
				randomMetaMap.JumpAhead (FakeFriendsConstant.RANDOM_SKIP_META_MAP - uniqueRandomCalls);
			}

			for (var k = 0; k < userProgress.Count; k++) {
				var levelProgress = userProgress [k];
				// For example, friend 0 at -2 is raised to MIN_LEVEL[0], which is 2.
				levelProgress = System.Math.Max (levelProgress, FakeFriendsConstant.MIN_LEVEL [k]);
				if (levelProgress < 0)	continue;

				// k stays below 15 here, so the modulo never wraps within the 18 ids.
				var id = FakeFriendsConstant.FAKE_FRIEND_IDS [k % FakeFriendsConstant.FAKE_FRIEND_IDS.Length];
				progressData.Add (new FriendProgressData {
					id = id,
					pictureSpriteId = id,
					highestWorldIndex = LevelDataProvider.CalculateWorldIndex (levelProgress),
					highestLevelIndex = LevelDataProvider.CalculateLocalLevelIndex (levelProgress),
				});
			}
		}
	}
}
