namespace Alsanor.Futurama
{
    /// <summary>
    /// A move of an item's view across the screen, in screen coordinates, over duration seconds.
    /// </summary>
    public class Moving
    {
        public float startX;
        public float startY;
        public float targetX;
        public float targetY;
        public float duration;
    }
}
