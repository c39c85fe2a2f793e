using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The cells an explosion at the origin hits: every cell within the radius, ring by ring,
	/// except the cells that block explosions.
	/// </summary>
	public class FindExplosionTargets : Command
	{
		public class Arguments
		{
			public int originIndex;
			public int radius;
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
			foreach(var ring in board.GetNeighborIndicesInRadius(arguments.originIndex, arguments.radius))
			{
				foreach(var target in ring)
				{
					if(!itemHelper.IsBlockingShootingAndExplosion(target))
					{
						targets.Add(target);
					}
				}
			}
		}
	}
}
