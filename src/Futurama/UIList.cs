using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A list view that makes one cell per entry from cellPrefab under content (this object when
    /// content is not set). Subclasses say how many cells there are and fill each one.
    /// </summary>
    public abstract class UIList<T> : MonoBehaviour where T : Component
    {
        public T cellPrefab;
        public Transform content;

        private readonly List<T> _cells = new List<T>();

        public abstract int NumberOfCells();

        public abstract void UpdateCell(int index, T cell);

        /// <summary>
        /// Makes the cells that are missing and fills every cell in use. Cells beyond the count are
        /// kept but hidden.
        /// </summary>
        public void Refresh()
        {
            int count = NumberOfCells();
            Transform parent = content != null ? content : transform;
            while (_cells.Count < count)
            {
                T cell = Instantiate(cellPrefab);
                cell.transform.SetParent(parent, false);
                _cells.Add(cell);
            }

            for (int i = 0; i < _cells.Count; i++)
            {
                bool used = i < count;
                _cells[i].gameObject.SetActive(used);
                if (used)
                {
                    UpdateCell(i, _cells[i]);
                }
            }
        }

        /// <summary>
        /// Destroys every cell, so the next Refresh builds them anew.
        /// </summary>
        public void ClearAllCells()
        {
            for (int i = 0; i < _cells.Count; i++)
            {
                if (_cells[i] != null)
                {
                    Destroy(_cells[i].gameObject);
                }
            }
            _cells.Clear();
        }
    }
}
