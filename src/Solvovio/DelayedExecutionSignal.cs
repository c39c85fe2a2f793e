namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to execute a delayed action.
	/// </summary>
	public class DelayedExecutionSignal : Signal<float, Action, Func<bool>>
	{
		/// <summary>
		/// Convenience overload; the third argument is a predicate that always returns false.
		/// </summary>
		public void Dispatch(float delay, Action callback)
		{
			Dispatch(delay, callback, () => false);
		}
	}
}
