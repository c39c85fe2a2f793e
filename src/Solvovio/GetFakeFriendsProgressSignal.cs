namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to request the friends data for the active level.
	/// </summary>
	public class GetFakeFriendsProgressSignal : Signal<List<FriendProgressData>>
	{
	}
}
