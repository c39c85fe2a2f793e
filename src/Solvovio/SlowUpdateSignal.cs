namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that is dispatched on regular time steps, based on a timer.
	/// </summary>
	public class SlowUpdateSignal : Signal<float>
	{

	}
}
