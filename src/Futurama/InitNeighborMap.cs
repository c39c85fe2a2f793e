using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Fills the board's neighbour maps. The board is hexagonal with upright columns: NORTH and
	/// SOUTH stay in the column, and the four other directions, clockwise from NORTH, reach into
	/// the columns beside it. Odd columns sit half a cell lower than even ones, so a cell of an
	/// even column meets the row above in its side columns, and a cell of an odd column the row
	/// below. Cells outside the board are no neighbours.
	/// </summary>
	public class InitNeighborMap : Command
	{
		/// <summary>
		/// Column and row steps per direction, for even and for odd columns.
		/// </summary>
		static readonly int[,] EVEN_COLUMN_STEPS = { { 0, -1 }, { 1, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { -1, -1 } };
		static readonly int[,] ODD_COLUMN_STEPS = { { 0, -1 }, { 1, 0 }, { 1, 1 }, { 0, 1 }, { -1, 1 }, { -1, 0 } };

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			IList<IDictionary<int, int>> neighborDirectionMap = new List<IDictionary<int, int>>();
			IList<IDictionary<int, int>> directionNeighborMap = new List<IDictionary<int, int>>();
			IList<IList<int>> neighborsIndices = new List<IList<int>>();

			// The maps are lists by cell index.
			for (int index = 0; index < board.count; index++)
			{
				int x = board.GetGridX(index);
				int y = board.GetGridY(index);
				int[,] steps = x % 2 == 0 ? EVEN_COLUMN_STEPS : ODD_COLUMN_STEPS;

				IDictionary<int, int> neighborDirections = new Dictionary<int, int>();
				IDictionary<int, int> directionNeighbors = new Dictionary<int, int>();
				IList<int> neighbors = new List<int>();
				for (int direction = 0; direction < BoardNeighbors.COUNT; direction++)
				{
					int neighborX = x + steps[direction, 0];
					int neighborY = y + steps[direction, 1];
					if (neighborX < 0 || neighborX >= board.width || neighborY < 0 || neighborY >= board.height)
					{
						continue;
					}
					int neighbor = board.GetIndex(neighborX, neighborY);
					neighborDirections[neighbor] = direction;
					directionNeighbors[direction] = neighbor;
					neighbors.Add(neighbor);
				}
				neighborDirectionMap.Add(neighborDirections);
				directionNeighborMap.Add(directionNeighbors);
				neighborsIndices.Add(neighbors);
			}

			board.neighborDirectionMap = neighborDirectionMap;
			board.directionNeighborMap = directionNeighborMap;
			board.neighborsIndices = neighborsIndices;
		}
	}
}
