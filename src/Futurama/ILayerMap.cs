/*
 * Maps a LayerId to a string through a single Get call.
 */
namespace Alsanor.Futurama
{
    public interface ILayerMap
    {
        string Get(LayerId layerId);
    }
}
