using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Finds the clusters on the board: connected groups of gems of one colour, at least
	/// options.minSize big. A cell under a match-blocking cover, and an item without one of the
	/// gem colours, belongs to none. amountConnections counts the pairs of neighbouring members;
	/// amountExtraConnections those beyond the ones a chain of the same members has, so the more
	/// compact a cluster, the more it has.
	/// </summary>
	public class FindGemClusters : Command
	{
		public class Options
		{
			public int minSize = 2;
		}

		[Inject]
		public List<GemCluster> clusters { get; set;}

		[Inject]
		public Options options { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		public override void Execute()
		{
			var visited = new HashSet<int>();
			foreach(var index in board.allIndices)
			{
				var color = GetColor(index);
				if(visited.Contains(index) || color == ColorId.None)
				{
					continue;
				}

				var cluster = Collect(index, color, visited);
				if(cluster.memberIndices.Count >= options.minSize)
				{
					clusters.Add(cluster);
				}
			}
		}

		private GemCluster Collect(int start, ColorId color, HashSet<int> visited)
		{
			var cluster = new GemCluster();
			var queue = new Queue<int>();
			queue.Enqueue(start);
			visited.Add(start);
			while(queue.Count > 0)
			{
				var index = queue.Dequeue();
				cluster.memberIndices.Add(index);
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					if(!visited.Contains(neighbor) && GetColor(neighbor) == color)
					{
						visited.Add(neighbor);
						queue.Enqueue(neighbor);
					}
				}
			}

			int connections = 0;
			foreach(var index in cluster.memberIndices)
			{
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					if(neighbor > index && cluster.memberIndices.Contains(neighbor))
					{
						connections++;
					}
				}
			}
			cluster.amountConnections = connections;
			cluster.amountExtraConnections = connections - (cluster.memberIndices.Count - 1);
			return cluster;
		}

		/// <summary>
		/// The gem colour the cell's item has, or None.
		/// </summary>
		private ColorId GetColor(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			if(!item.HasComponent(CId.ItemColor) || itemHelper.StackContainsComponent(CId.MatchBlocking, index))
			{
				return ColorId.None;
			}
			var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
			return color < ColorId.None ? color : ColorId.None;
		}
	}
}
