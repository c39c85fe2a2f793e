using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Table data source for the highscore list. Refresh reloads the rows and scrolls to the row
    /// it was asked to centre on.
    /// </summary>
    public class HighscoreView : MediatableView, IHighscoreView, ITableViewDataSource
    {
        public VerticalTableView tableView;
        public HighscoreItemView itemViewPrefab;

        /// <summary>
        /// Empty delegate so raising it without subscribers does not throw.
        /// </summary>
        public event Action<string> onItemClicked = delegate { };

        private List<HighscoreItemData> _scores = new List<HighscoreItemData>();
        private int _centerOnIndex;
        private string _thousandsSeparator = string.Empty;

        public string thousandsSeparator { set { _thousandsSeparator = value; } }

        protected override void Awake()
        {
            // Assigned in Awake so the table has its source before any reload.
            tableView.dataSource = this;
            base.Awake();
        }

        public void SetScores(List<HighscoreItemData> scores, int centerOnIndex)
        {
            _scores = scores;
            _centerOnIndex = centerOnIndex;
        }

        public void Refresh()
        {
            tableView.ReloadData();
            tableView.scrollY = tableView.GetScrollYForRow(_centerOnIndex, true);
        }

        // ITableViewDataSource
        public int GetNumberOfCellsForTableView(TableViewBase tableView)
        {
            return _scores.Count;
        }

        public Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            return new Vector2(tableView.TableContentWidth, itemViewPrefab.GetComponent<LayoutElement>().minHeight);
        }

        /// <summary>
        /// Only new cells subscribe to the send button, so a reused cell forwards a click once.
        /// </summary>
        public TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            HighscoreItemView cell = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as HighscoreItemView;
            if (cell == null)
            {
                cell = Instantiate(itemViewPrefab).GetComponent<HighscoreItemView>();
                cell.onSendClicked += OnItemClicked;
            }
            cell.Init(_scores[index], _thousandsSeparator);
            return cell;
        }

        private void OnItemClicked(string facebookId)
        {
            onItemClicked(facebookId);
        }
    }
}
