namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// A signal to intialize the boss battle UI and provide data for it.
	/// </summary>
	public class InitBossBattleUISignal : Signal<ReturnValue<BossBattleProgress>>
	{
	}
}
