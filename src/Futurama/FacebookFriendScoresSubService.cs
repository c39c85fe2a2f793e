namespace Alsanor.Futurama {
	/// <summary>
	/// Would bring the friends' level scores in from their stored user data. Friends only become
	/// known in a logged-in Facebook session, which the SDK here never has, so there is nothing to
	/// refresh.
	/// </summary>
	public class FacebookFriendScoresSubService : FacebookSubService {
		public FacebookFriendScoresSubService(FacebookService facebookService) : base(facebookService) {
		}

		public override void Update(float currentTime) {
		}
	}
}
