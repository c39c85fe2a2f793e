using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Looks for combos anywhere on the board after items were moved without a swap (by a companion,
	/// a conveyor, a warp) and resolves them. When there are none and refill is set, the board is
	/// refilled instead, since the moves may have left empty cells.
	/// </summary>
	public class FindAndDissolveCombos : Command
	{
		[Inject]
		public bool refill { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IFindCombosHelper findCombosHelper { get; set;}

		[Inject]
		public ProcessCombosSignal processCombos { get; set;}

		[Inject]
		public HandleRefillingSignal handleRefilling { get; set;}

		public override void Execute()
		{
			var combos = new List<Combo>();
			findCombosHelper.Execute(combos, board.allIndices, false);

			if(combos.Count > 0)
			{
				processCombos.Dispatch(combos, false);
			}
			else if(refill)
			{
				handleRefilling.Dispatch();
			}
		}
	}
}
