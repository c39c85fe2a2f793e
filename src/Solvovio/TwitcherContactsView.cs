/*
 * Table data source for the Twitcher contacts screen. The mediator's list reaches the base view
 * through SetItems, the table pulls cells and sizes by index, and character, close and home
 * presses are raised as events for the mediator.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public interface ITwitcherContactsView : IWireableView
    {
        void SetItems(List<TwitchViewData> data);
        string homeText { set; }
        string contactsText { set; }
        event Action<string> onCharacterClicked;
        event Action onClose;
        event Action onHome;
    }

    public class TwitcherContactsView : TwitcherBaseView, ITableViewDataSource, ITwitcherContactsView
    {
        //
        // Unity Editor Fields
        //
        public TwitchContactItemView itemViewPrefab;
        public SpriteLibrary fakeFriendsImageLibrary;
        public TextMeshProUGUI homeLabel;
        public TextMeshProUGUI contactsLabel;

        // Fields
        //
        public event Action<string> onCharacterClicked = delegate{};
        public event Action onClose = delegate{};
		public event Action onHome = delegate{};
        public string homeText            { set { homeLabel.text = value; } }
        public string contactsText            { set { contactsLabel.text = value; } }

        //
        // Overrides
        //
        public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {   
            // A new cell is created only when no reusable one exists. Its click handler is
            // attached just then, so reused cells are not subscribed twice.
            TwitchContactItemView cell = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchContactItemView;

            if(cell == null)
            {
                cell = Instantiate(itemViewPrefab).GetComponent<TwitchContactItemView>();
                cell.onCharacterClicked += OnCharacterClicked;
            }

            // The author's portrait is looked up by name before the cell is initialised. An
            // out-of-range index only logs a warning and returns the cell unchanged.
            if(index < _itemData.Count)
            {
                var data = _itemData[index];
                data.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(data.author);
                cell.Init(data);
            }
            else
            {
                Log.Warning("TWICHER HOME VIEW : REQUEST CELL INDEX OUT OF RANGE " + index);
            }
            return cell;
        }

        /// <summary>
        /// Width always matches the table content, and height comes from the prefab for that row's
        /// data.
        /// </summary>
        public override Vector2 GetSizeForCellInTableView (TableViewBase tableView, int index)
        {   
            TwitchViewData data = _itemData[index];
            return new Vector2(tableView.TableContentWidth, itemViewPrefab.GetHeight(data));
        }

        //
        // Events
        //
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

		public void OnHome()
		{
			onHome();
		}

        /// <summary>
        /// The interface call forwards to the base view's SetItems.
        /// </summary>
        void ITwitcherContactsView.SetItems(List<TwitchViewData> data)
        {
            SetItems(data);
        }
    }
}
