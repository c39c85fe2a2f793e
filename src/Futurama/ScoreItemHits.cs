using strange.extensions.command.impl;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Scores one hit on an item whose layers score (dirt, cages, background fields...): each lost
	/// layer is worth the obstacle layer score at the item's cell.
	/// </summary>
	public class ScoreItemHits : Command
	{
		[Inject]
		public Entity item { get; set;}

		[Inject]
		public IScore score { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		public override void Execute()
		{
			if(!item.HasComponent(CId.LayerScoring))
			{
				return;
			}

			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			Color color = item.HasComponent(CId.ScoreColor) ? item.GetComponent<ScoreColor>(CId.ScoreColor).color : FuturamaColor.ORANGE;
			score.AddScore(settings.scoreObstacleLayer, index, color, 0f);
		}
	}
}
