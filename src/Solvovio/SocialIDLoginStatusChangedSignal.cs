namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to indicate that the social identy service has changed its login status.
	/// </summary>
	public class SocialIDLoginStatusChangedSignal : Signal<SocialIdentityService.LoginState>
	{
	}
}
