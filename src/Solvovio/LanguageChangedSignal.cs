namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to indicate language has been changed
	/// </summary>
	public class LanguageChangedSignal : Signal
	{
	}
}
