using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Scores a combo before its items are hit: each item of the combo is worth the combo item
	/// score, counted at the combo's center in the combo's colour. The items' own values are scored
	/// when they are removed.
	/// </summary>
	public class ScoreCombo : Command
	{
		[Inject]
		public Combo combo { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IScore score { get; set;}

		[Inject]
		public IColors colors { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		public override void Execute()
		{
			if(combo.items.Count == 0)
			{
				return;
			}

			int index = combo.center >= 0 ? combo.center : combo.items[0];
			var item = board.GetItemAt(LayerId.Items, combo.items[0]);
			Color color = Color.white;
			if(item.HasComponent(CId.ItemColor))
			{
				var id = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if(id < ColorId.None)
				{
					color = colors.GetColor(id);
				}
			}

			score.AddScore(settings.scoreComboItem * combo.items.Count, index, color, 0f);
		}
	}
}
