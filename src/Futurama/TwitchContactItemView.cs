using System;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One character in the Twitcher contact list. Tapping it raises onCharacterClicked with the
    /// character's id.
    /// </summary>
    public class TwitchContactItemView : TableViewCell
    {
        public TextMeshProUGUI realNameLabel;
        public TextMeshProUGUI twitcherNameLabel;
        public Image characterImage;
        /// <summary>
        /// Every contact row has this height, in canvas units.
        /// </summary>
        public float height = 140f;

        public event Action<string> onCharacterClicked = delegate { };

        private string _author;

        public void Init(TwitchViewData data)
        {
            _author = data.author;
            realNameLabel.text = data.realName;
            twitcherNameLabel.text = data.twitcherName;
            characterImage.sprite = data.characterSprite;
        }

        public float GetHeight(TwitchViewData data)
        {
            return height;
        }

        public void OnCharacterClicked()
        {
            onCharacterClicked(_author);
        }
    }
}
