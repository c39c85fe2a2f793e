namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to request the fake friends' scores for the active level.
	/// </summary>
	public class GetFakeFriendsScoresSignal : Signal<List<HighscoreItemData>>
	{
	}
}
