using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The level-file codes of an item, keyed by matrix name ("types", "hitpoints", ...). The
    /// dictionary starts empty, never null.
    /// </summary>
    public class Serialization
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();
    }
}
