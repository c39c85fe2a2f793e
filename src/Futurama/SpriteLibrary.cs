using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A set of sprites looked up by name, such as the card pictures or the characters' portraits.
    /// </summary>
    public class SpriteLibrary : MonoBehaviour
    {
        public Sprite[] sprites = new Sprite[0];

        /// <summary>
        /// Returns the first sprite with that name, or null when the library has none.
        /// </summary>
        public Sprite GetSpriteByName(string spriteName)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i].name == spriteName)
                {
                    return sprites[i];
                }
            }
            return null;
        }
    }
}
