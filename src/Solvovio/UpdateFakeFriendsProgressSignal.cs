namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to update the fake friends progress
	/// </summary>
	public class UpdateFakeFriendsProgressSignal : Signal<bool>
	{
	}
}
