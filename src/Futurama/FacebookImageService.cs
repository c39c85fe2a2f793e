namespace Alsanor.Futurama {
	/// <summary>
	/// Would cache the profile pictures of the player and friends. Pictures come from a logged-in
	/// Facebook session, which the SDK here never has, and no caller reads one.
	/// </summary>
	public class FacebookImageService {
	}
}
