/*
 * Table data source for the Twitcher home feed. It builds or reuses TwitchView cells by index from
 * the base view's item data, and passes share, contacts, character and close presses to the
 * mediator as events.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public interface ITwitcherHomeView : IWireableView
    {
        void SetItems(List<TwitchViewData> data);
        string homeText     { set; }
        string contactsText { set; }
        string shareButtonText { set; }
        event Action<string> onCharacterClicked;
        event Action onClose;
        event Action<Rect> onShare;
        event Action onContacts;
    }

    public class TwitcherHomeView : TwitcherBaseView, ITableViewDataSource, ITwitcherHomeView
    {
        //
        // Unity Editor Fields
        //
        public TwitchView itemViewPrefab;
        public SpriteLibrary fakeFriendsImageLibrary;
        public TextMeshProUGUI homeLabel;
        public TextMeshProUGUI contactsLabel;

        // Fields
        //
        public event Action<string> onCharacterClicked = delegate{};
        public event Action onClose = delegate{};
        public event Action<Rect> onShare = delegate {};
		public event Action onContacts = delegate {};

        public string homeText            { set { homeLabel.text = value; } }
        public string contactsText            { set { contactsLabel.text = value; } }
        /// <summary>
        /// Kept as a value rather than a label, and copied into each cell as it is built. Cells
        /// already on screen keep their earlier text until they are requested again.
        /// </summary>
        public string shareButtonText { get; set; }
        //
        // Overrides
        //
        public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {   
            // A new cell is created only when none is reusable. Its character and share handlers
            // are attached just then, so reused cells are not subscribed twice.
            TwitchView cell = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchView;

            if(cell == null)
            {
                cell = Instantiate(itemViewPrefab).GetComponent<TwitchView>();
                cell.onCharacterClicked += OnCharacterClicked;
                cell.onShareClicked += OnShareClicked;
            }

            // An out-of-range index only logs a warning and returns the cell without new data.
            if(index < _itemData.Count)
            {
                var data = _itemData[index];
                data.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(data.author);
                cell.shareButtonText = shareButtonText;
                cell.Init(data);
            }
            else
            {
                Log.Warning("TWICHER HOME VIEW : REQUEST CELL INDEX OUT OF RANGE " + index);
            }
            return cell;
        }

        /// <summary>
        /// Height comes from the static TwitchView.GetHeight for that row's data, and width from
        /// the table content.
        /// </summary>
        public override Vector2 GetSizeForCellInTableView (TableViewBase tableView, int index)
        {   
            TwitchViewData data = _itemData[index];
            return new Vector2(tableView.TableContentWidth, TwitchView.GetHeight(data));
        }

        //
        // Events
        //
        public void OnShareClicked(Rect rect)
        {
            onShare(rect);
        }

        public void OnContacts()
        {
            onContacts();
        }

        public void OnCharacterClicked(string character)
        {
            onCharacterClicked(character);
        }

        protected void OnDestroy()
        {    
            itemViewPrefab = null;
        }

        public void OnClose()
        {    
            onClose();
        }

        /// <summary>
        /// The interface call forwards to the base view's SetItems.
        /// </summary>
        void ITwitcherHomeView.SetItems(List<TwitchViewData> data)
        {
            SetItems(data);
        }
    }
}
