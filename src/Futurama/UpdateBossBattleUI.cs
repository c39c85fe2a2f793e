using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Tells the boss battle HUD where the battle stands: both players' health and colour combos,
	/// whose turn it is, and what was just scored for the HUD to fly over. A level without a boss
	/// has no HUD to tell.
	/// </summary>
	public class UpdateBossBattleUI : Command
	{
		[Inject]
		public ObjectiveScored objectiveScored { get; set;}

		[Inject]
		public IBossBattle bossBattle { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set;}

		[Inject]
		public BossBattleProgressUpdatedSignal progressUpdated { get; set;}

		public override void Execute()
		{
			if(bossBattle.players == null)
			{
				return;
			}

			string worldId = levelDataProvider.currentWorldId;
			var progress = new BossBattleProgress();
			progress.user = new BossBattleProgress.PlayerData(bossBattle.players[PlayerTypeId.User],
				bossBattle.colorCombo, level.characterId, worldId);
			progress.boss = new BossBattleProgress.PlayerData(bossBattle.players[PlayerTypeId.Boss],
				bossBattle.colorCombo, level.bossBattle.bossCharacter, worldId);
			progress.currentPlayerId = round.currentPlayerType;
			progress.objectiveScored = objectiveScored;
			progressUpdated.Dispatch(progress);
		}
	}
}
