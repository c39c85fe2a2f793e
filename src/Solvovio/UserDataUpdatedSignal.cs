namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that is dispatched when user data is updated.
	/// </summary>
	public class UserDataUpdatedSignal : Signal
	{

	}
}
