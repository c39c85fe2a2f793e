/*
 * Registers this object's child sprites with SpriteRegistry on Start and removes them again when
 * destroyed.
 */
using UnityEngine;

namespace Alsanor.Futurama
{

    public class SpriteContainer : MonoBehaviour
    {

        private void Start()
        {
            SpriteRegistry.AddSpriteContainer(this);
        }

        private void OnDestroy()
        {
            SpriteRegistry.RemoveSpriteContainer(this);
        }
    }
}
