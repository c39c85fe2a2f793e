/*
 * Shows one friend's portrait on the meta map by assigning the given sprite to its image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class MetaMapFriendView : MonoBehaviour
    {
        public Image picture;

        public void SetPicture(Sprite pictureSprite)
        {
            picture.sprite = pictureSprite;
        }
    }
}
