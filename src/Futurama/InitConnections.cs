using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Reads the "connections" matrices of the items and covers layers. Cells that carry the same
	/// symbol are connected, each to the next one in board order; "-" marks no connection.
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
		}
	}
}
