using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One row of the Twitcher feed or contact list, with its texts already localised and
    /// formatted. The views fill in characterSprite from the author.
    /// </summary>
    public class TwitchViewData
    {
        public string author { get; set; }
        public string realName { get; set; }
        public string twitcherName { get; set; }
        public string text { get; set; }
        public string time { get; set; }
        public string likes { get; set; }
        public TwitchViewStyle style { get; set; }
        public Sprite characterSprite { get; set; }
    }
}
