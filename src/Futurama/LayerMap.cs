using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The name of a board layer in the level file.
    /// </summary>
    public class LayerMap : ILayerMap
    {
        private static readonly Dictionary<LayerId, string> _layerNames = new Dictionary<LayerId, string>
        {
            { LayerId.Fields, ConfigLayerId.FIELDS },
            { LayerId.Items, ConfigLayerId.ITEMS },
            { LayerId.Covers, ConfigLayerId.COVERS },
            { LayerId.Tutorial, ConfigLayerId.TUTORIAL }
        };

        /// <summary>
        /// Null for a layer the level file does not have.
        /// </summary>
        public string Get(LayerId layerId)
        {
            string name;
            return _layerNames.TryGetValue(layerId, out name) ? name : null;
        }
    }
}
