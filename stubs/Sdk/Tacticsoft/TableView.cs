// Stand-in for Tacticsoft's TableView (a Unity list-view package): nothing scrolls, so every row's cell is laid out under the table; cells of a reload are kept for reuse.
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
        private readonly List<TableViewCell> _cells = new List<TableViewCell>();
        private readonly Dictionary<string, List<TableViewCell>> _reusable = new Dictionary<string, List<TableViewCell>>();

        public ITableViewDataSource dataSource { get; set; }

        public float scrollY { get; set; }

        // Nothing is laid out, so the content has no width.
        public float TableContentWidth
        {
            get { return 0f; }
        }

        // A cell of the last reload with that identifier, or null when the data source must make one.
        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            List<TableViewCell> cells;
            if (!_reusable.TryGetValue(reuseIdentifier, out cells) || cells.Count == 0)
            {
                return null;
            }
            TableViewCell cell = cells[cells.Count - 1];
            cells.RemoveAt(cells.Count - 1);
            return cell;
        }

        // Asks the data source for the rows' sizes and cells, and lays the cells out in order under the table.
        public void ReloadData()
        {
            _rowSizes.Clear();
            foreach (TableViewCell cell in _cells)
            {
                List<TableViewCell> cells;
                if (!_reusable.TryGetValue(cell.reuseIdentifier, out cells))
                {
                    cells = new List<TableViewCell>();
                    _reusable[cell.reuseIdentifier] = cells;
                }
                cell.gameObject.SetActive(false);
                cells.Add(cell);
            }
            _cells.Clear();
            if (dataSource == null)
            {
                return;
            }
            int count = dataSource.GetNumberOfCellsForTableView(this);
            for (int i = 0; i < count; i++)
            {
                _rowSizes.Add(dataSource.GetSizeForCellInTableView(this, i).y);
            }
            for (int i = 0; i < count; i++)
            {
                TableViewCell cell = dataSource.GetCellForIndexInTableView(this, i);
                cell.transform.SetParent(transform, false);
                cell.transform.SetAsLastSibling();
                cell.gameObject.SetActive(true);
                _cells.Add(cell);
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
