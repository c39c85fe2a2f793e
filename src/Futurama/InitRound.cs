using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Sets up the round from the level and the settings. The round starts in Tutorial mode, in
	/// which nothing counts as a move, until input is first opened (InitInput). The level's colours
	/// spawn in its order, each with the same share to start with. The last round's statistics
	/// start over.
	/// </summary>
	public class InitRound : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		public override void Execute()
		{
			lastRoundStatistics.Reset();
			round.maxMoves = level.maxMoves;
			round.moves = 0;
			round.gameMode = GameMode.Tutorial;
			round.currentPlayerType = PlayerTypeId.User;

			round.comboMinLength = settings.comboMinLength;
			round.SetSpecialLength(ItemTypeId.Bullet, settings.comboBulletLength);
			round.SetSpecialLength(ItemTypeId.Bomb, settings.comboBombLength);
			round.SetSpecialLength(ItemTypeId.Rainbow, settings.comboRainbowLength);
			round.bombExplosions = settings.bombExplosions;

			round.colorOrder = new List<ColorId>(level.colorSpawningOrder);
			IDictionary<ColorId, int> colorSpawnPercentages = new Dictionary<ColorId, int>();
			foreach (ColorId color in round.colorOrder)
			{
				colorSpawnPercentages[color] = 100 / round.colorOrder.Count;
			}
			round.colorSpawnPercentages = colorSpawnPercentages;
		}
	}
}
