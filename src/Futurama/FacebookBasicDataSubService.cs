/*
 * Waits for the service's login event, then sends two Graph API calls, one for the player's id and
 * name and one for the friend list. Each callback hands its parsed result back to FacebookService.
 * A call that comes back with an error is only logged and changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Alsanor.Futurama {
	/// <summary>
	/// Fetches the player's id and name and the friend list once a login succeeds. Friends with
	/// the game installed count as playing.
	/// </summary>
	public class FacebookBasicDataSubService : FacebookSubService {
		public FacebookBasicDataSubService(FacebookService facebookService) : base(facebookService) {
			_facebookService.onLogin += OnLogin;
		}

		void OnLogin() {
			// The two calls run independently, so the user data and the friends may arrive in
			// either order, or one may fail alone.
			FB.API("/me?fields=id,name", HttpMethod.GET, OnMeComplete);
			FB.API("/me/friends?fields=id,name,installed", HttpMethod.GET, OnFriendsComplete);
		}

		void OnMeComplete(IGraphResult result) {
			if(result.Error != null) {
				Log.Info("FACEBOOK : COULD NOT FETCH USER DATA " + result.Error);
				return;
			}
			_facebookService.SetUser((string)result.ResultDictionary["id"], (string)result.ResultDictionary["name"]);
		}

		void OnFriendsComplete(IGraphResult result) {
			if(result.Error != null) {
				Log.Info("FACEBOOK : COULD NOT FETCH FRIENDS " + result.Error);
				return;
			}

			var playing = new List<FacebookUser>();
			var notPlaying = new List<FacebookUser>();
			// Each entry in "data" is one friend; the list is split into the two lists the service
			// keeps.
			foreach(IDictionary friend in (IList)result.ResultDictionary["data"]) {
				var user = new FacebookUser((string)friend["id"]);
				user.name = (string)friend["name"];
				// A friend entry without an "installed" field counts as not playing.
				user.isPlayingGame = friend.Contains("installed") && (bool)friend["installed"];
				if(user.isPlayingGame) {
					playing.Add(user);
				} else {
					notPlaying.Add(user);
				}
			}
			_facebookService.SetFriends(playing, notPlaying);
		}

		public override void Update(float currentTime) {
		}
	}
}
