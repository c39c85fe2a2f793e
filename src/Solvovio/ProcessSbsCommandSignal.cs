namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that processes a Sbs command
	/// </summary>
	public class ProcessSbsCommandSignal : Signal<string>
	{
	} 
}
