namespace Alsanor.Futurama
{
	/// <summary>
	/// The WaitToStartLastHurrah phase, entered by HandleWin: while the win is shown, the items of
	/// the winning move finish rendering. HandleWin starts the last hurrah, which leaves the phase.
	/// </summary>
	public class WaitToStartLastHurrahSystem : PhaseSystem
	{
		protected override void OnRendered()
		{
		}
	}
}
