/*
 * Backs the friend list: it holds one MFSViewData per row, fills each recycled MFSFriendView cell
 * from it, and flips a row's selection when a cell reports a click. The onListItemSelected event
 * lets MFSView update its select-all checkmark after each toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Alsanor.Utils;

namespace Alsanor.Futurama {
    public class MFSScrollView : UIList<MFSFriendView>, IListSelectionTarget {

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event Action onListItemSelected = delegate { };

        public List<MFSViewData> viewData {
            get { return _viewData; }
        }

        private List<MFSViewData> _viewData;

        /// <summary>
        /// The index is the one UpdateCell stored on the cell, so it is the row's position in
        /// _viewData.
        /// </summary>
        public void OnListItemSelected(int index) {
            _viewData[index].selected = !_viewData[index].selected;
            onListItemSelected();
            Refresh();
        }

        /// <summary>
        /// The list is held by reference, not copied, so MFSView's select-all edits to the items
        /// show up on the next Refresh.
        /// </summary>
        public void Init(List<MFSViewData> data) {
            _viewData = data;
            ClearAllCells();
            Refresh();
        }

        public override int NumberOfCells() {
            return _viewData.Count;
        }

        /// <summary>
        /// Pointing eventTarget at this object routes the cell's click back to OnListItemSelected
        /// here.
        /// </summary>
        public override void UpdateCell(int index, MFSFriendView cell) {
            cell.index = index;
            cell.nameLabel = _viewData[index].name;
            cell.portrait = _viewData[index].portrait;
            cell.selected = _viewData[index].selected;
            cell.eventTarget = gameObject;
        }

        /// <summary>
        /// Dropping the data on disable means Init must be called again before the list is shown.
        /// </summary>
        private void OnDisable() {
            _viewData = null;
            ClearAllCells();
        }
    }
}
