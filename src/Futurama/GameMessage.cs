namespace Alsanor.Futurama
{
    /// <summary>
    /// The message the game shows next (hint, reshuffle, cascade...) and its level.
    /// </summary>
    public class GameMessage : IGameMessage
    {
        public GameMessageType type { get; private set; }
        public int messageLevel { get; private set; }

        public void Set(GameMessageType newType, int newMessageLevel = 0)
        {
            type = newType;
            messageLevel = newMessageLevel;
        }

        public void Reset()
        {
            Set(GameMessageType.None);
        }
    }
}
