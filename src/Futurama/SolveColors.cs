using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Picks the colour a rainbow clears and lists the cells it clears. The colour given in the
	/// return value is kept when the board has items of it; otherwise (None, Random, or a colour no
	/// longer on the board) the colour with the most clearable items is taken. The return value
	/// then holds the colour, and indices its cells.
	/// </summary>
	public class SolveColors : Command
	{
		[Inject]
		public ReturnValue<ColorId> color { get; set;}

		[Inject]
		public List<int> indices { get; set;}

		[Inject]
		public FindSolvableColorsSignal findSolvableColors { get; set;}

		public override void Execute()
		{
			IDictionary<ColorId, IList<int>> solvable = new Dictionary<ColorId, IList<int>>();
			findSolvableColors.Dispatch(solvable, false);

			IList<int> cells;
			if(!solvable.TryGetValue(color.value, out cells) || cells.Count == 0)
			{
				cells = new List<int>();
				foreach(var pair in solvable)
				{
					if(pair.Value.Count > cells.Count)
					{
						color.value = pair.Key;
						cells = pair.Value;
					}
				}
			}

			indices.AddRange(cells);
		}
	}
}
