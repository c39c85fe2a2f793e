using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Bought health after the user lost a boss battle: the user's damage goes down by the amount
	/// (never below none), the boss battle UI is updated and the round goes on, as after bought
	/// moves (AddMoves).
	/// </summary>
	public class AddHealth : Command
	{
		[Inject]
		public int health { get; set; }

		[Inject]
		public IBossBattle bossBattle { get; set; }

		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }

		[Inject]
		public EnterRenderDissolvingSignal enterRenderDissolving { get; set; }

		public override void Execute()
		{
			BossBattle.Player user = bossBattle.players[PlayerTypeId.User];
			user.damage = System.Math.Max(0, user.damage - health);
			updateBossBattleUI.Dispatch();
			enterRenderDissolving.Dispatch();
		}
	}
}
