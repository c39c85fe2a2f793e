using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Fills the boss battle HUD's progress: both players with the level's characters, the colour
	/// combo and the current world, and whose turn it is. A level without a boss leaves it as it
	/// is.
	/// </summary>
	public class InitBossBattleUI : Command
	{
		[Inject]
		public ReturnValue<BossBattleProgress> progress { get; set; }

		[Inject]
		public IBossBattle bossBattle { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		public override void Execute()
		{
			if (bossBattle.players == null)
			{
				return;
			}

			string worldId = levelDataProvider.currentWorldId;
			progress.value.user = new BossBattleProgress.PlayerData(bossBattle.players[PlayerTypeId.User],
				bossBattle.colorCombo, level.characterId, worldId);
			progress.value.boss = new BossBattleProgress.PlayerData(bossBattle.players[PlayerTypeId.Boss],
				bossBattle.colorCombo, level.bossBattle.bossCharacter, worldId);
			progress.value.currentPlayerId = round.currentPlayerType;
		}
	}
}
