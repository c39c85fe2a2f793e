/*
 * Signal carrying a GemCluster list and FindGemClusters.Options to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindGemClustersSignal
            : Signal<List<GemCluster>, FindGemClusters.Options> { }
}
