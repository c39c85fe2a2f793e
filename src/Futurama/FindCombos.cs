using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Answers FindCombosSignal: appends to the list the combos that start at the given cells.
	/// </summary>
	public class FindCombos : Command
	{
		[Inject]
		public IList<Combo> combos { get; set;}

		[Inject]
		public IList<int> indices { get; set;}

		[Inject]
		public bool quitEarly { get; set;}

		[Inject]
		public IFindCombosHelper findCombosHelper { get; set;}

		public override void Execute()
		{
			findCombosHelper.Execute(combos, indices, quitEarly);
		}
	}
}
