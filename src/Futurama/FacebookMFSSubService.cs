using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;

namespace Alsanor.Futurama {
	/// <summary>
	/// The multi-friend selector: which friends may get a request of a type, and sending the
	/// chosen ones a request at once.
	/// </summary>
	public class FacebookMFSSubService : FacebookSubService {
		public FacebookMFSSubService(FacebookService facebookService) : base(facebookService) {
		}

		/// <summary>
		/// Friends not playing, plus those playing when includeUsersPlayingGame is set, whose last
		/// request of this type is more than blockDuration seconds ago.
		/// </summary>
		public List<FacebookUser> GetUserList(string type, int blockDuration, bool includeUsersPlayingGame) {
			int now = ThreadSafe.Time.EpochTime();
			var users = new List<FacebookUser>();
			AddUnblocked(users, _facebookService.friendsNotPlaying, type, blockDuration, now);
			if(includeUsersPlayingGame) {
				AddUnblocked(users, _facebookService.usersPlayingGame, type, blockDuration, now);
			}
			return users;
		}

		void AddUnblocked(List<FacebookUser> users, List<FacebookUser> friends, string type, int blockDuration, int now) {
			foreach(var friend in friends) {
				if(friend.GetRequestTimer(type) + blockDuration < now) {
					users.Add(friend);
				}
			}
		}

		/// <summary>
		/// Sends one request to all the given friends and starts their block time for this type.
		/// </summary>
		public void SendRequests(string type, List<string> to, string title, string message, Dictionary<string, object> data) {
			FB.AppRequest(
				message: message,
				to: to,
				data: data == null ? string.Empty : Json.Serialize(data),
				title: title
			);

			foreach(var friend in _facebookService.usersPlayingGame) {
				if(to.Contains(friend.facebookId)) {
					friend.SetRequestTimer(type);
				}
			}
			foreach(var friend in _facebookService.friendsNotPlaying) {
				if(to.Contains(friend.facebookId)) {
					friend.SetRequestTimer(type);
				}
			}
			_facebookService.SavePersistentData();
		}

		public override void Update(float currentTime) {
		}
	}
}
