using System;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One twitch in the Twitcher timeline. A character's twitch shows its author, text, time,
    /// likes and a share button; a system line shows only its text and time.
    /// </summary>
    public class TwitchView : TableViewCell
    {
        /// <summary>
        /// Row heights in canvas units: a twitch grows by one line per CHARACTERS_PER_LINE
        /// characters of text, a system line has one fixed height.
        /// </summary>
        private const float HEIGHT_TWITCH = 160f;
        private const float HEIGHT_SYSTEM = 80f;
        private const float HEIGHT_LINE = 32f;
        private const int CHARACTERS_PER_LINE = 40;

        public TextMeshProUGUI realNameLabel;
        public TextMeshProUGUI twitcherNameLabel;
        public TextMeshProUGUI textLabel;
        public TextMeshProUGUI timeLabel;
        public TextMeshProUGUI likesLabel;
        public TextMeshProUGUI shareButtonLabel;
        public Image characterImage;
        public RectTransform shareButton;
        public GameObject authorContainer;

        public event Action<string> onCharacterClicked = delegate { };
        public event Action<Rect> onShareClicked = delegate { };

        private string _author;

        public string shareButtonText
        {
            set { shareButtonLabel.text = value; }
        }

        public void Init(TwitchViewData data)
        {
            _author = data.author;
            bool isSystem = data.style == TwitchViewStyle.System;

            textLabel.text = data.text;
            timeLabel.text = data.time;

            authorContainer.SetActive(!isSystem);
            likesLabel.gameObject.SetActive(!isSystem);
            shareButton.gameObject.SetActive(!isSystem);
            if (!isSystem)
            {
                realNameLabel.text = data.realName;
                twitcherNameLabel.text = data.twitcherName;
                likesLabel.text = data.likes;
                characterImage.sprite = data.characterSprite;
            }
        }

        /// <summary>
        /// The height a cell needs for this data, before any cell shows it. For example, a twitch
        /// of 90 characters takes three lines: 160 + 3 × 32 = 256.
        /// </summary>
        public static float GetHeight(TwitchViewData data)
        {
            if (data.style == TwitchViewStyle.System)
            {
                return HEIGHT_SYSTEM;
            }
            int length = data.text == null ? 0 : data.text.Length;
            int lines = Math.Max(1, (length + CHARACTERS_PER_LINE - 1) / CHARACTERS_PER_LINE);
            return HEIGHT_TWITCH + lines * HEIGHT_LINE;
        }

        public void OnCharacterClicked()
        {
            onCharacterClicked(_author);
        }

        /// <summary>
        /// Passes the share button's rect, where the share sheet opens.
        /// </summary>
        public void OnShareClicked()
        {
            onShareClicked(shareButton.rect);
        }
    }
}
