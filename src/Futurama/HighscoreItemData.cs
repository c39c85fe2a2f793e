/*
 * Plain settable data for one highscore row: index, name, score, and a picture as both sprite ID
 * and loaded sprite. It also holds a Facebook ID, what can be sent to that player, and whether the
 * row is the local user.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class HighscoreItemData
    {
        public enum FacebookSendType
        {
            None,
            Lives
        }

        public int index { get; set; }

        public string name { get; set; }

        public int score { get; set; }

        public string spriteId { get; set; }
        public Sprite sprite { get; set; }

        public string facebookId { get; set; }

        public FacebookSendType sendType { get; set; }

        public bool sendAvailable { get; set; }

        public bool isLocalUser { get; set; }
    }
}
