using System;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One row of the highscore list: rank, picture, name and score. A friend's row has a send
    /// button, usable while sending is available; the player's own row is highlighted.
    /// </summary>
    public class HighscoreItemView : TableViewCell
    {
        public TextMeshProUGUI rankLabel;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI scoreLabel;
        public Image avatarImage;
        public Button sendButton;
        public GameObject localUserHighlight;

        public event Action<string> onSendClicked = delegate { };

        private string _facebookId;

        public void Init(HighscoreItemData data, string thousandsSeparator)
        {
            _facebookId = data.facebookId;

            rankLabel.text = (data.index + 1).ToString();
            nameLabel.text = data.name;
            scoreLabel.text = Utils.NumberHelpers.FormatWithThousandsSeparator(data.score, thousandsSeparator);
            avatarImage.sprite = data.sprite;
            localUserHighlight.SetActive(data.isLocalUser);
            sendButton.gameObject.SetActive(data.sendType == HighscoreItemData.FacebookSendType.Lives);
            sendButton.interactable = data.sendAvailable;
        }

        public void OnSendClicked()
        {
            onSendClicked(_facebookId);
        }
    }
}
