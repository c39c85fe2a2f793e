using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Reads the "connections" matrices of the items and covers layers. Cells that carry the same
	/// symbol are connected, each to the next one in board order; "-" marks no connection. The
	/// conveyor fields are connected into belts too (InitConveyorPaths).
	/// </summary>
	public class InitConnections : Command
	{
		const string CONNECTIONS = "connections";
		const string NO_CONNECTION = "-";

		static readonly LayerId[] CONNECTED_LAYERS = { LayerId.Items, LayerId.Covers };

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ILayerMap layerMap { get; set; }

		[Inject]
		public IConnections connections { get; set; }

		public override void Execute()
		{
			foreach (LayerId layerId in CONNECTED_LAYERS)
			{
				Dictionary<string, List<int>> cellsBySymbol = new Dictionary<string, List<int>>();
				foreach (int index in board.allIndices)
				{
					string symbol = level.GetFromLayer(layerMap.Get(layerId), CONNECTIONS, board.GetGridX(index), board.GetGridY(index) + board.scrollOffset);
					if (symbol == NO_CONNECTION)
					{
						continue;
					}
					List<int> cells;
					if (!cellsBySymbol.TryGetValue(symbol, out cells))
					{
						cells = new List<int>();
						cellsBySymbol[symbol] = cells;
					}
					cells.Add(index);
				}

				foreach (List<int> cells in cellsBySymbol.Values)
				{
					for (int i = 1; i < cells.Count; i++)
					{
						connections.AddConnection(layerId, cells[i - 1], cells[i]);
					}
				}
			}

			InitConveyorPaths();
		}

		/// <summary>
		/// Each conveyor field passes its items on to the cell its direction points at. A belt
		/// starts at a conveyor that no other conveyor passes to and follows the directions until
		/// the next cell is no conveyor; a belt whose conveyors all pass on to each other is a loop,
		/// started at its first conveyor in board order. The conveyors of a belt share its path,
		/// each at its own place on it.
		/// </summary>
		private void InitConveyorPaths()
		{
			List<int> conveyors = board.FindItemIndicesWithComponent(LayerId.Fields, CId.Conveying);
			HashSet<int> passedTo = new HashSet<int>();
			foreach (int index in conveyors)
			{
				passedTo.Add(GetNextConveyor(index));
			}

			List<int> starts = conveyors.FindAll(index => !passedTo.Contains(index));
			starts.AddRange(conveyors);
			HashSet<int> onPath = new HashSet<int>();
			foreach (int start in starts)
			{
				Conveying.Path path = new Conveying.Path();
				int index = start;
				while (index >= 0 && onPath.Add(index))
				{
					Conveying conveying = board.GetItemAt(LayerId.Fields, index).GetComponent<Conveying>(CId.Conveying);
					conveying.path = path;
					conveying.index = path.length;
					path.indices.Add(index);
					index = GetNextConveyor(index);
				}
				path.isLoop = path.length > 0 && index == start;
			}
		}

		/// <summary>
		/// The conveyor the field passes to, or -1.
		/// </summary>
		private int GetNextConveyor(int index)
		{
			int direction = board.GetItemAt(LayerId.Fields, index).GetComponent<Conveying>(CId.Conveying).direction;
			int next = board.GetNeighborIndex(index, direction);
			return next >= 0 && board.GetItemAt(LayerId.Fields, next).HasComponent(CId.Conveying) ? next : -1;
		}
	}
}
