namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	/// <summary>
	/// Signal with which the save can be triggered.
	/// </summary>
	public class SaveUserSignal : Signal<bool>
	{
	}
}
