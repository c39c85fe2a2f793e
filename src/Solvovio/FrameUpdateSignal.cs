namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that is dispatched on every frame
	/// </summary>
	public class FrameUpdateSignal : Signal
	{

	}
}
