namespace Alsanor.Futurama
{
    /// <summary>
    /// Screen coordinates as given by IBoard.GetScreenX and GetScreenY.
    /// </summary>
    public class ScreenPosition
    {
        public float x;
        public float y;
    }
}
