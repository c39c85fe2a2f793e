/*
 * Scrollable list of selectable text rows built from a string list. Init stores the items,
 * callback and selected index, then rebuilds the rows, reusing pooled row objects and
 * instantiating new ones under the scroll parent only when the pool is short. Choosing a row
 * highlights it at once and calls the callback 0.2 seconds later, ignoring further choices until
 * then.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class UISelectorView : MonoBehaviour
    {
        public string title { set { titleLabel.text = value; } }

		public TextMeshProUGUI titleLabel;
		public GameObject selectorItemPrefab;
		public GameObject scrollViewParent;

        List<string> _items;
        Action<int> _onItemSelected;
        /// <summary>
        /// The default -1 matches no row index, so no row starts highlighted.
        /// </summary>
        int _selectedItem;
        List<UISelectorViewItem> _selectorItems = new List<UISelectorViewItem>();
        /// <summary>
        /// Set while a delayed callback is pending; it blocks repeat selections.
        /// </summary>
        bool _inTransition;

        public void Init(List<string> items, Action<int> onItemSelected, int selectedItem = -1)
        {
            _items = items;
            _onItemSelected = onItemSelected;
            _selectedItem = selectedItem;
            RefreshView();
        }

        void RefreshView()
        {
            for (int i = 0, l = _items.Count; i < l; i++)
            {
                string itemLabelText = _items[i];
                UISelectorViewItem item = null;
                if (i < _selectorItems.Count)
                {
                    item = _selectorItems[i];
                    // Reused rows may have been hidden by an earlier, shorter list.
                    item.gameObject.SetActive(true);
                }
                else
                {
                    var go = Instantiate(selectorItemPrefab);
                    go.transform.SetParent(scrollViewParent.transform);
                    // Position and scale are reset after parenting so the new row sits relative to
                    // the scroll parent.
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    item = go.GetComponent<UISelectorViewItem>();
                    _selectorItems.Add(item);
                }

                item.selector = this;
                // Even indices get the dark background: rows 0 and 2 dark, row 1 light.
                item.Init(i, itemLabelText, i == _selectedItem, (i%2==0));
            }

            // Rows beyond the current list are hidden so they keep no stale labels or ids.
            for (int i = _items.Count; i < _selectorItems.Count; i++)
            {
                _selectorItems[i].gameObject.SetActive(false);
            }
        }

        public void OnItemSelected(int id)
        {
            if (_inTransition)
                return;
            _inTransition = true;
            // Set selected item
            foreach (var selectorViewItem in _selectorItems)
            {
                // Every pooled row is checked, so only rows whose id equals the chosen one keep a
                // highlight.
                selectorViewItem.selectedImage.gameObject.SetActive(selectorViewItem.itemId == id);
            }

            StartCoroutine(CallOnItemSelectedDelayed(0.2f, id));
        }

        IEnumerator CallOnItemSelectedDelayed(float time, int id)
        {
            yield return new WaitForSeconds(time);
            _onItemSelected(id);
            // Cleared after the callback runs, which reopens selection.
            _inTransition = false;
        }
        void OnDestroy()
        {
            selectorItemPrefab = null;
        }
    }
}
