/*
 * The friend-selection dialog: it turns the friend list from the mediator into row data with
 * cached portraits and hands the rows to MFSScrollView. It also keeps a select-all toggle in step
 * with the rows and, on send, gathers the Facebook ids of the selected rows. The mediator sets
 * friends and then calls Refresh, which rebuilds every row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

namespace Alsanor.Futurama {
    public class MFSView : WireableView, IMFSView {

        public event Action<List<string>> onSend = delegate { };
        public event Action onClose = delegate { };

        #region IMFSView

        public string titleText { set { titleLabel.text = value; } }

        public string askText { set { finishLabel.text = value; } }

        public string selectAllText { set { selectAllLabel.text = value; } }

        public List<FacebookUser> friends { private get; set; }

        #endregion

        private const int SPACING = 16;

        public MFSScrollView scrollView;
        public MFSFriendView friendViewPrefab;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI finishLabel;
        public TextMeshProUGUI selectAllLabel;
        public Image selectAllCheckmark;

        bool _selectAll;

        /// <summary>
        /// Looked up once in Awake from the object tagged "Services".
        /// </summary>
        ImageCachingService _imageCachingService;

        private void Awake() {
            _imageCachingService = GameObject.FindGameObjectWithTag("Services").GetComponent<ImageCachingService>();
        }

        private void OnEnable() {
            scrollView.onListItemSelected += OnListItemSelected;
        }

        private void OnDisable() {
            scrollView.onListItemSelected -= OnListItemSelected;
        }

        /// <summary>
        /// Select-all becomes true only when every row is selected; an empty list also counts as
        /// all selected.
        /// </summary>
        private void OnListItemSelected() {
            _selectAll = true;

            foreach (var item in scrollView.viewData) {
                if (item.selected == false) {
                    _selectAll = false;
                    break;
                }
            }

            selectAllCheckmark.gameObject.SetActive(_selectAll);
        }

        public override void Refresh() {
            ShowList();
        }

        /// <summary>
        /// New rows take the current select-all state, so a rebuild after select-all keeps every
        /// friend selected.
        /// </summary>
        private void ShowList() {
            List<MFSViewData> data = new List<MFSViewData>();

            for (int i = 0, max = friends.Count; i < max; i++) {
                var friend = friends[i];
                var image = _imageCachingService.GetImage(friend.imageId);

                var viewData = new MFSViewData();
                viewData.index = i;
                viewData.fbID = friend.facebookId;
                viewData.name = friend.name;
                viewData.portrait = image;
                viewData.selected = _selectAll;

                data.Add(viewData);
            }

            scrollView.Init(data);
        }

        #region UI Interaction

        public void OnClose() {
            onClose();
        }

        /// <summary>
        /// Toggles every row to the new select-all value, then redraws the list and the checkmark.
        /// </summary>
        public void OnSelectAll() {
            _selectAll = !_selectAll;

            foreach (var item in scrollView.viewData) {
                item.selected = _selectAll;
            }

            scrollView.Refresh();

            selectAllCheckmark.gameObject.SetActive(_selectAll);
        }

        /// <summary>
        /// Only the ids of selected rows are sent; an empty selection still raises onSend, with an
        /// empty list.
        /// </summary>
        public void OnSend() {
            List<string> selectedIDsList = new List<string>();

            foreach (var item in scrollView.viewData) {
                if (item.selected) {
                    selectedIDsList.Add(item.fbID);
                }
            }

            onSend(selectedIDsList);
        }

        #endregion
    }
}
