using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Changes only the alpha of the image's color; red, green and blue stay.
        /// </summary>
        public static void SetAlpha(this Image image, float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
