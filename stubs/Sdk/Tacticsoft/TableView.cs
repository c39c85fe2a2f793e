// Stand-in for Tacticsoft's TableView (a Unity list-view package): the data source is asked for row count and sizes, no cells are laid out or pooled.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfCellsForTableView(TableViewBase tableView);

        Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index);

        TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index);
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier
        {
            get { return GetType().Name; }
        }
    }

    public abstract class TableViewBase : MonoBehaviour
    {
        private readonly List<float> _rowSizes = new List<float>();

        public ITableViewDataSource dataSource { get; set; }

        public float scrollY { get; set; }

        // Nothing is laid out, so the content has no width.
        public float TableContentWidth
        {
            get { return 0f; }
        }

        // No cell is ever pooled, so the data source makes a new one.
        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            return null;
        }

        public void ReloadData()
        {
            _rowSizes.Clear();
            if (dataSource == null)
            {
                return;
            }
            int count = dataSource.GetNumberOfCellsForTableView(this);
            for (int i = 0; i < count; i++)
            {
                _rowSizes.Add(dataSource.GetSizeForCellInTableView(this, i).y);
            }
        }

        // The scroll position where the row starts (above) or ends.
        public float GetScrollYForRow(int row, bool above)
        {
            float y = 0f;
            int end = above ? row : row + 1;
            for (int i = 0; i < end && i < _rowSizes.Count; i++)
            {
                y += _rowSizes[i];
            }
            return y;
        }
    }

    public class VerticalTableView : TableViewBase
    {
    }
}
