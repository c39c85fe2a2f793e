using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Bought health after the user lost a boss battle: damage past the user's hitpoints counts as
	/// the hitpoints, then goes down by the amount (never below none), so the user fights on with
	/// the health bought; the boss battle UI is updated and the round goes on, as after bought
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
			user.damage = System.Math.Max(0, System.Math.Min(user.damage, user.hitpoints) - health);
			updateBossBattleUI.Dispatch();
			enterRenderDissolving.Dispatch();
		}
	}
}
