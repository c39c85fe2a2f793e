/*
 * Shows the scrolling list of collections as the data source of a Tacticsoft vertical table view.
 * SetCollections swaps the data list and reloads. The table then asks for the row count, row sizes
 * and cells, and the cells are reused CollectionOverview instances set up from the matching
 * CollectionViewData. Each newly created cell forwards its reward and card events to this view's
 * events, which the mediator subscribes to. Scroll positions are worked out per row and applied a
 * frame later through a single cancellable coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class CollectionsView : WireableView, Tacticsoft.ITableViewDataSource, ICollectionsView
    {

        public GameObject buttonPanelContainer;
        public TextMeshProUGUI amountCardsToClaimLabel;
        public GameObject addCardsButtonContainer;
        public CollectionOverview collectionOverviewPrefab;
        public Transform collectionsContainer;
        public Tacticsoft.VerticalTableView tableView;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI getMoreCardsLabel;
        public TextMeshProUGUI getMoreCardsLabel2;
        public TextMeshProUGUI newCardsLabel;

        /// <summary>
        /// Kept so a new request can stop the pending one, which means only the latest position is
        /// applied.
        /// </summary>
        IEnumerator _setScrollPositionNextFrame;

        List<CollectionViewData> _collections = new List<CollectionViewData>();
        List<CollectionOverview> _collectionsInTable = new List<CollectionOverview>();

        /// <summary>
        /// Empty lambdas let the On* methods invoke these delegates with no null check.
        /// </summary>
        System.Action _onClose = () => { };
        System.Action _onAddCards = () => { };
        System.Action _onClaimCards = () => { };
        System.Action<string> _onCollectingReward = (string id) => { };
        System.Action<string> _onCardPressed = (string id) => { };

        public event System.Action onClose
        {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public event System.Action onAddCards
        {
            add { _onAddCards += value; }
            remove { _onAddCards -= value; }
        }

        public event System.Action onClaimCards
        {
            add { _onClaimCards += value; }
            remove { _onClaimCards -= value; }
        }

        public event System.Action<string> onCollectingReward
        {
            add { _onCollectingReward += value; }
            remove { _onCollectingReward -= value; }
        }
        public event System.Action<string> onCardPressed
        {
            add { _onCardPressed += value; }
            remove { _onCardPressed -= value; }
        }

        public int amountCardsToClaim
        {
            set
            {
                // A positive count shows the claim panel with that number; zero shows the
                // add-cards button instead.
                bool hasButton = value > 0;
                amountCardsToClaimLabel.text = value.ToString();
                buttonPanelContainer.SetActive(hasButton);
                addCardsButtonContainer.SetActive(!hasButton);
            }
        }

        public string titleText { set { titleLabel.text = value; } }
        public string getMoreCardsText
        {
            set
            {
                getMoreCardsLabel.text = value;
                getMoreCardsLabel2.text = value;
            }
        }
        public string newCardsText { set { newCardsLabel.text = value; } }

        public float scrollPosition
        {
            // Returns 0 when no table view is assigned, and the setter ignores writes in that
            // case.
            get { return (tableView == null ? 0 : tableView.scrollY); }
            set
            {
                if (tableView != null)
                {
                    tableView.scrollY = value;
                }
            }
        }

        void Awake()
        {
            // Set in Awake so the table has its data source before any reload.
            tableView.dataSource = this;
        }

        #region ITableViewDataSource interface

        public int GetNumberOfCellsForTableView(Tacticsoft.TableViewBase tableView)
        {
            return _collections==null?0:_collections.Count;
        }

        public Vector2 GetSizeForCellInTableView(Tacticsoft.TableViewBase tableView, int index)
        {
            // Every row has the same height, taken from the prefab's LayoutElement minHeight.
            return new Vector2(tableView.TableContentWidth, collectionOverviewPrefab.GetComponent<LayoutElement>().minHeight);
        }

        public Tacticsoft.TableViewCell GetCellForIndexInTableView(Tacticsoft.TableViewBase tableView, int index)
        {
            // A reused cell keeps the subscriptions made when it was created, so only a new
            // instance gets handlers. This keeps events from firing twice.
            CollectionOverview cell = tableView.GetReusableCell(collectionOverviewPrefab.reuseIdentifier) as CollectionOverview;
            if (cell == null)
            {
                cell = Instantiate(collectionOverviewPrefab);
                cell.onCollectReward += OnCollectingReward;
                cell.onCardPressed += OnCardPressed;
            }
            // Display cards..
            if (index < _collections.Count)
            {
                // An out-of-range index only logs a warning and returns the cell without Init, so
                // the cell keeps whatever it showed before.
                var collection = _collections[index];
                cell.Init(collection);
            }
            else
            {
                Log.Warning("COLLECTIONS VIEW : REQUEST CELL INDEX OUT OF RANGE " + index, string.Empty);
            }

            return cell;
        }

        #endregion


        public float GetScrollPosition(int row, bool includeOffset = true)
        {
            // Any row after the first is pulled back by 1.3 row heights, because Math.Min(row, 1)
            // is 1 for every row above 0. With a minHeight of 200, row 4 scrolls to its own
            // position minus 260. Row 0 gets no offset.
            return tableView.GetScrollYForRow(row, true) - (includeOffset && row > 0 ? collectionOverviewPrefab.GetComponent<LayoutElement>().minHeight * (Math.Min(row, 1) + 0.3f) : 0);
        }

        public void SetScrollPositionNextFrame(float scrollPos)
        {
            if (_setScrollPositionNextFrame != null)
            {
                // Cancels a request that has not been applied yet.
                StopCoroutine(_setScrollPositionNextFrame);
            }
            _setScrollPositionNextFrame = DoSetScrollPositionNextFrame(scrollPos);
            StartCoroutine(_setScrollPositionNextFrame);
        }

        IEnumerator DoSetScrollPositionNextFrame(float pos)
        {
            // Waits until the end of the frame, so a call made right after SetCollections applies
            // its position once that frame is done.
            yield return new WaitForEndOfFrame();
            this.scrollPosition = pos;
        }

        public void SetCollections(List<CollectionViewData> collections)
        {
            // The list is stored by reference, not copied, so the table reads whatever the
            // caller's list holds when it asks for cells.
            _collections = collections;
            tableView.ReloadData();
        }

        public void OnClose()
        {
            _onClose();
        }

        public void OnCollectingReward(string id)
        {
            _onCollectingReward(id);
        }

        public void OnCardPressed(string id)
        {
            _onCardPressed(id);
        }

        public void OnAddCards()
        {
            _onAddCards();
        }

        public void OnClaimCards()
        {
            _onClaimCards();
        }

        void OnDestroy()
        {
            collectionOverviewPrefab = null;

            foreach (CollectionOverview collectionOverview in _collectionsInTable)
            {
                collectionOverview.onCardPressed -= OnCardPressed;
                collectionOverview.onCollectReward -= OnCollectingReward;
            }
        }

    }

}
