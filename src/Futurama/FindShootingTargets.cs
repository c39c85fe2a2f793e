using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The cells a shot from the origin in the direction hits, nearest first: it flies on to the
	/// board's edge, and a cell that blocks shots takes the shot and ends it.
	/// </summary>
	public class FindShootingTargets : Command
	{
		public class Arguments
		{
			public int originIndex;
			public int direction;
		}

		[Inject]
		public List<int> targets { get; set;}

		[Inject]
		public Arguments arguments { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		public override void Execute()
		{
			int target = board.GetNeighborIndex(arguments.originIndex, arguments.direction);
			while(target >= 0)
			{
				targets.Add(target);
				if(itemHelper.IsBlockingShootingAndExplosion(target))
				{
					break;
				}
				target = board.GetNeighborIndex(target, arguments.direction);
			}
		}
	}
}
