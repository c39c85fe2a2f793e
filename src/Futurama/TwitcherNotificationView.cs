using System;
using System.Collections;
using Alsanor.Strange.Mediators;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The in-game banner for a newly unlocked twitch. It stays up for the show duration, then
    /// raises onShowCompleted; a tap on it raises onTapped.
    /// </summary>
    public class TwitcherNotificationView : MediatableView, ITwitcherNotificationView
    {
        public GameObject notificationPanel;
        public TextMeshProUGUI realNameLabel;
        public TextMeshProUGUI twitcherNameLabel;
        public TextMeshProUGUI textLabel;
        public Image characterImage;
        public SpriteLibrary fakeFriendsImageLibrary;

        public event Action onShowCompleted = delegate { };
        public event Action onTapped = delegate { };

        /// <summary>
        /// A new twitch replaces the one on show and starts its own duration.
        /// </summary>
        public void Show(TwitchViewData itemData, float showDuration)
        {
            itemData.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(itemData.author);
            realNameLabel.text = itemData.realName;
            twitcherNameLabel.text = itemData.twitcherName;
            textLabel.text = itemData.text;
            characterImage.sprite = itemData.characterSprite;

            StopAllCoroutines();
            notificationPanel.SetActive(true);
            StartCoroutine(WaitForShowCompleted(showDuration));
        }

        private IEnumerator WaitForShowCompleted(float showDuration)
        {
            yield return new WaitForSeconds(showDuration);
            onShowCompleted();
        }

        public void Hide()
        {
            StopAllCoroutines();
            notificationPanel.SetActive(false);
        }

        public void OnTapped()
        {
            onTapped();
        }
    }
}
