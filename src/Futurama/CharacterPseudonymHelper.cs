namespace Alsanor.Futurama
{
    /// <summary>
    /// Turns the name a character goes by in the data into the name of its art assets.
    /// </summary>
    public static class CharacterPseudonymHelper
    {
        /// <summary>
        /// No pseudonyms are defined, so every name is its own real name.
        /// </summary>
        public static string GetRealName(string character)
        {
            return character;
        }
    }
}
