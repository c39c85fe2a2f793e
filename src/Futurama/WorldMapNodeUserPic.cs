/*
 * Shows one friend picture and its frame, draws it above any earlier siblings, and scales the
 * sprite to 0.63 units wide.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WorldMapNodeUserPic : MonoBehaviour
    {
        public SpriteRenderer userPic;
        public SpriteRenderer frameRenderer;

        public void SetUserPic(Sprite sprite)
        {
            userPic.sprite = sprite;
            // With 3 children in the container, the picture sorts at 16 and its frame at 15. A
            // fourth child would sort at 18 and 17.
            userPic.sortingOrder = 2 * transform.parent.childCount + 10;
            frameRenderer.sortingOrder = 2 * transform.parent.childCount + 9;
            Bounds b = userPic.sprite.bounds;
            float scale = b.size.x;
            // For example, a sprite 2 units wide gets a scale of 0.315 and ends up 0.63 units
            // wide.
            userPic.transform.localScale = new Vector3(0.63f / scale, 0.63f / scale, 0.63f / scale);
        }
    }

}
