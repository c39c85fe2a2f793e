/*
 * Returns sprites by string id, plus a separate fallback picture sprite.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IImageCachingService
    {
        Sprite GetImage(string id);
        Sprite GetFallbackPicture();
    }
}
