using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The sprite an item shows on its layer. A null color leaves the sprite untinted.
    /// </summary>
    public class BoardItemLayer
    {
        public LayerId id;
        public string spriteId;
        public Vector4<float> color;
        public int cullingLayer;
    }
}
