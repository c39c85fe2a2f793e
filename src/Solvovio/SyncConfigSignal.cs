namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal for syncing the config with the server.
	/// </summary>
	public class SyncConfigSignal : Signal<float, Action>
	{
	}
}
