namespace Alsanor.Futurama
{
    /// <summary>
    /// A line a character says on the round-end screens: its localization key, the speaking
    /// character's id in lower case, and the text.
    /// </summary>
    public class Bark
    {
        public string key;
        public string characterId;
        public string text;
    }
}
