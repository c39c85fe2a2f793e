using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Per layer, the cell each connected cell leads to.
    /// </summary>
    public class Connections : IConnections
    {
        private readonly Dictionary<LayerId, Dictionary<int, int>> _connections = new Dictionary<LayerId, Dictionary<int, int>>();

        /// <summary>
        /// A second connection from the same cell on the same layer replaces the first.
        /// </summary>
        public void AddConnection(LayerId layerId, int from, int to)
        {
            Dictionary<int, int> layer;
            if (!_connections.TryGetValue(layerId, out layer))
            {
                layer = new Dictionary<int, int>();
                _connections[layerId] = layer;
            }
            layer[from] = to;
        }

        /// <summary>
        /// -1 when the cell leads nowhere.
        /// </summary>
        public int GetConnection(LayerId layerId, int index)
        {
            Dictionary<int, int> layer;
            int to;
            if (_connections.TryGetValue(layerId, out layer) && layer.TryGetValue(index, out to))
            {
                return to;
            }
            return -1;
        }
    }
}
