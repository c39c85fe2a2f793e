using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs as the board is shown, before the round starts. Besides the pregame boosts the player
	/// picked, the Rainbow Days event brings its own boost, applied with them at round start.
	/// </summary>
	public class PreparePregameBoosts : Command
	{
		[Inject]
		public IPregameBoost pregameBoost { get; set; }

		[Inject]
		public IEvents events { get; set; }

		public override void Execute()
		{
			if (events.currentEventType == EventTypeId.RainbowDays && !pregameBoost.activatedBoosts.Contains(BoostType.RainbowDaysEvent))
			{
				pregameBoost.activatedBoosts.Add(BoostType.RainbowDaysEvent);
			}
		}
	}
}
