namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	
	/// <summary>
	/// A signal, dispatched when the loading screen becomes active or inactive.
	/// </summary>
	public class LoadingScreenActivatedSignal : Signal
	{

	}
}
