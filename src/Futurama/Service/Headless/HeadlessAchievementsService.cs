namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// No platform achievements: unlocks are ignored; the ad spin count is only stored.
	/// </summary>
	public class HeadlessAchievementsService : IAchievementsService
	{
		public void Unlock(string id) {}

		public int amountAdSpins { get; set; }
	}
}
