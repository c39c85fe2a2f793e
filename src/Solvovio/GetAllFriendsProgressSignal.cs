namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to request the fake friends data for all worlds.
	/// </summary>
	public class GetAllFriendsProgressSignal : Signal<List<List<FriendProgressData>>>
	{
	}
}
