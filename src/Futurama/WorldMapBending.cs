using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// How far the world map bends away with depth, set on the map's root. LevelNodesContainer
    /// adds the same bend when it projects nodes for touches, so taps hit the bent nodes.
    /// </summary>
    public class WorldMapBending : MonoBehaviour
    {
        public float _BendAmount;
    }
}
