/*
 * A pooled list of rows on a ScrollRectPageNavigator, one row a page. InvalidateData releases every
 * row into the pool and asks the controller for the row count, the row height and each row; the
 * controller takes a released row with DequeueRow, or makes one when it gives null.
 */
using System.Collections;
using System.Collections.Generic;
using SyroLio.UI.Controls;
using UnityEngine;

namespace SyroLio.UI
{
    public interface MGListController
    {
        MGComponent GetListRow(MGList list, int rowIndex);

        float GetListRowHeight(MGList list);

        int GetListRowCount();
    }

    public sealed class MGList : MGComponent
    {
        [SerializeField]
        private ScrollRectPageNavigator _scroll;

        private readonly List<MGComponent> _rows = new List<MGComponent>();
        private readonly Queue<MGComponent> _pool = new Queue<MGComponent>();

        public MGListController ListController { private get; set; }

        public ScrollRectPageNavigator Scroll
        {
            get { return _scroll; }
        }

        public IEnumerable RowList
        {
            get { return _rows; }
        }

        public MGComponent DequeueRow()
        {
            return _pool.Count > 0 ? _pool.Dequeue() : null;
        }

        public void InvalidateData()
        {
            if (ListController == null)
                return;
            _pool.Clear();
            foreach (var row in _rows)
            {
                row.Release();
                _pool.Enqueue(row);
            }
            int count = ListController.GetListRowCount();
            _scroll.PageSize = ListController.GetListRowHeight(this);
            _scroll.TotalPages = count;
            for (int i = 0; i < count; i++)
            {
                var row = ListController.GetListRow(this, i);
                if (!_rows.Contains(row))
                    _rows.Add(row);
                _scroll.AddPageObjectToScoll(i, (RectTransform)row.transform);
            }
        }
    }
}
