/*
 * Fills the injected per-world list of friend progress, one inner list per world. Entries come
 * from Facebook friends playing the game and from generated fake friends. Each entry goes into the
 * list for its highest world index. Entries whose world index is out of range are dropped, with a
 * warning only for fake friends.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
	public class GetAllFriendProgressData : Command {
		public GetAllFriendProgressData () : base () {}

		[Inject] public List<List<FriendProgressData>> friendsData {get;set;}
		[Inject] public ILevelDataProvider levelDataProvider {get;set;}
		[Inject] public GetFakeFriendsProgressSignal getFakeFriendsProgress {get;set;}
		[Inject] public IFacebookService facebookService {get;set;}

		public override void Execute() {
			AddFriendsData ();
		}

		private void AddFriendsData()
		{
			// Buckets are appended, so bucket i matches world i only when friendsData starts
			// empty.
			for (var i = 0; i < levelDataProvider.worlds.Count; i++) {
				friendsData.Add (new List<FriendProgressData> ());
			}
				
			AddFacebookFriendsData (friendsData);

			var fakeFriends = new List<FriendProgressData> ();
			// fakeFriends is read right after Dispatch, so this relies on the handler filling it
			// during the call.
			getFakeFriendsProgress.Dispatch (fakeFriends);

			foreach (var fakeFriend in fakeFriends) {
				var addToWorld = fakeFriend.highestWorldIndex;
				if (addToWorld >= 0 && addToWorld < levelDataProvider.worlds.Count) {
					friendsData [addToWorld].Add (fakeFriend);
				} else {
					Log.Warning ( string.Format("META MAP : COULD NOT ADD FAKE FRIEND FOR WORLD = {0}, LEVEL = {1}", addToWorld, fakeFriend.highestLevelIndex) );
				}
			}
		}

		private void AddFacebookFriendsData(List<List<FriendProgressData>> friendsData)
		{
			// Any state except LoggedOut reads the user list.
			if( facebookService.state != FacebookState.LoggedOut )
			{
				var fbUsers = facebookService.usersPlayingGame;
				if (fbUsers != null && fbUsers.Count > 0) {
					for (var i = 0; i < fbUsers.Count; i++) {
						var fbUser = fbUsers[i];
						var highestWorldIndex = fbUser.highestWorldIndex;
						if(highestWorldIndex >= 0 && highestWorldIndex < levelDataProvider.worlds.Count ) {
							// The "fb" prefix keeps Facebook picture sprite ids apart from fake
							// friends, whose sprite id is their bare id.
							var fbData = new FriendProgressData {
								id = fbUser.facebookId,
								highestWorldIndex = fbUser.highestWorldIndex,
								highestLevelIndex = fbUser.highestLevelIndex,
								isLocalPlayer = fbUser.isLocalPlayer,
								pictureSpriteId = "fb" + fbUser.facebookId,
							};
							friendsData[highestWorldIndex].Add( fbData );
						}
					}
				}
			}
		}
	}
}
