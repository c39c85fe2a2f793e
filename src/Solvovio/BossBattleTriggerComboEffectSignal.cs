namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal which indicates that combo should trigger effect.
	/// </summary>
	public class BossBattleTriggerComboEffectSignal : Signal<PlayerTypeId>
	{
	}
}
