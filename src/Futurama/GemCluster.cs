/*
 * Holds a cluster's member board indices and its connection counts. The constructor starts with an
 * empty member list, so indices can be added right away.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class GemCluster
    {
        #region Properties
        public int amountConnections { get; set; }
        public float amountExtraConnections { get; set; }
        public List<int> memberIndices { get; set; }
        #endregion

        public GemCluster()
        {
            memberIndices = new List<int>();
        }
    }
}
