using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The double rainbow's sweep: every coloured item on the board but the given one is hit, as a
	/// match hits it.
	/// </summary>
	public class HitAllItems : Command
	{
		[Inject]
		public Entity item { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public HitCollateralSignal hitCollateral { get; set;}

		public override void Execute()
		{
			foreach(var index in board.allIndices)
			{
				var target = board.GetItemAt(LayerId.Items, index);
				if(target == item || !target.HasComponent(CId.ItemColor))
				{
					continue;
				}
				hitCollateral.Dispatch(index, false);
			}
		}
	}
}
