/*
 * Base view that shows TwitchViewData rows in a vertical table and acts as that table's data
 * source. SetItems reloads the table only when the list differs. Cell size and cell creation
 * return zero and null here, so subclasses that override them supply the actual rows.
 */
using System.Collections.Generic;

using UnityEngine;

using Tacticsoft;

namespace Alsanor.Futurama
{
    public class TwitcherBaseView : WireableView, ITableViewDataSource
    {
        public VerticalTableView tableView;

        protected List<TwitchViewData> _itemData;

        void Awake()
        {
            tableView.dataSource = this;
        }

        public void SetItems(List<TwitchViewData> newItemData)
        {
            bool changed = false;
            // The table reloads on the first call, when the count changes, or when any element
            // differs by the != operator. Otherwise the old list is kept and nothing reloads. The
            // new list reference itself is stored.
            if (_itemData != null && newItemData.Count == _itemData.Count)
            {
                for (var i = 0; i < newItemData.Count; i++)
                {
                    if (newItemData[i] != _itemData[i])
                    {
                        changed = true;
                        break;
                    }
                }
            }
            else
            {
                changed = true;
            }
            
            if (changed)
            {
                _itemData = newItemData;
                Refresh();
            }
        }
        
        // WireableView interface
        public override void Refresh()
        {
            // A null list does not trigger a reload.
            if (_itemData != null)
            {
                tableView.ReloadData();
            }
        }
        
        // ITableViewDataSource
        public int GetNumberOfCellsForTableView(TableViewBase tableView)
        {
            return _itemData == null ? 0 : _itemData.Count;
        }

        public virtual Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            return Vector2.zero;
        }

        public virtual TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            return null;
        }

        public void TableViewCellVisibilityChanged(int row, bool isVisible)
        {
        }
    }
}
