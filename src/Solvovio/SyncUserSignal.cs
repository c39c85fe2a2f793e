namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal for syncing the user with the backend.
	/// </summary>
	public class SyncUserSignal : Signal<float, Action>
	{
	}
}
