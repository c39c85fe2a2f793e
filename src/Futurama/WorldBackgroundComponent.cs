/*
 * Shows a world's thumbnail by loading a sprite named by the world id from
 * Graphics/WorldThumbnails under Resources; if none is found, the current sprite stays and a
 * warning is logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class WorldBackgroundComponent : MonoBehaviour
    {
        public Image image;

        public void SetWorld(string worldId)
        {
            var sprite = Resources.Load<Sprite>(string.Format("Graphics/WorldThumbnails/{0}", worldId));
            if (sprite != null)
            {
                image.sprite = sprite;
            }
            else
            {
                Log.Warning("Couldn't find sprite in library: " + worldId);
            }
        }
    }
}
