using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Table data source for one character's twitches, under a header with the character's
    /// picture and names, with a share button on each twitch.
    /// </summary>
    public class TwitcherProfileView : TwitcherBaseView, ITableViewDataSource, ITwitcherProfileView
    {
        //
        // Unity Editor Fields
        //
        public TwitchView itemViewPrefab;
        public SpriteLibrary fakeFriendsImageLibrary;
        public TextMeshProUGUI homeLabel;
        public TextMeshProUGUI contactsLabel;
        public TextMeshProUGUI realNameLabel;
        public TextMeshProUGUI twitcherNameLabel;
        public Image characterImage;

        // Fields
        //
        public event Action onClose = delegate{};
        public event Action onHome = delegate{};
        public event Action onContacts = delegate{};
        public event Action<Rect> onShare = delegate{};

        public string homeText            { set { homeLabel.text = value; } }
        public string contactsText            { set { contactsLabel.text = value; } }
        /// <summary>
        /// Plain stored text, copied to a cell only when it is bound.
        /// </summary>
        public string shareButtonText { get; set; }

        public void SetProfile(TwitchViewData profile)
        {
            realNameLabel.text = profile.realName;
            twitcherNameLabel.text = profile.twitcherName;
            characterImage.sprite = fakeFriendsImageLibrary.GetSpriteByName(profile.author);
        }

        //
        // Overrides
        //
        public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            // Only new cells subscribe to shares, so each share is forwarded once.
            TwitchView cell = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchView;

            if(cell == null)
            {
                cell = Instantiate(itemViewPrefab).GetComponent<TwitchView>();
                cell.onShareClicked += OnShareClicked;
            }

            var data = _itemData[index];
            data.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(data.author);
            cell.shareButtonText = shareButtonText;
            cell.Init(data);
            return cell;
        }

        public override Vector2 GetSizeForCellInTableView (TableViewBase tableView, int index)
        {
            return new Vector2(tableView.TableContentWidth, TwitchView.GetHeight(_itemData[index]));
        }

        //
        // Events
        //
        public void OnShareClicked(Rect rect)
        {
            onShare(rect);
        }

        public void OnClose()
        {
            onClose();
        }

        public void OnHome()
        {
            onHome();
        }

        public void OnContacts()
        {
            onContacts();
        }

        protected void OnDestroy()
        {
            itemViewPrefab = null;
        }
    }
}
