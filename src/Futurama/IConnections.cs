/*
 * Records a connection from one index to another per layer and looks up the connection for an
 * index.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IConnections
    {
        void AddConnection(LayerId layerId, int from, int to);
        int GetConnection(LayerId layerId, int index);
    }
}
