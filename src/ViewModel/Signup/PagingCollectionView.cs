/*
 * Presents one page of a list through WPF's CollectionView. Count and GetItemAt are overridden so
 * a view sees only the items of CurrentPage, while ListCount and PageCount describe the whole
 * list. Pages are 1-based, and each member recomputes its numbers from CurrentPage and
 * ItemsPerPage on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Data;

namespace OLB_Center.WPF.ViewModel.Signup
{
    public class PagingCollectionView : CollectionView
    {
        private int _currentPage = 1;

        IList _innerList;
        readonly int _itemsPerPage;

        /// <summary>
        /// itemsPerPage must be above zero, since PageCount and GetItemAt divide by it.
        /// </summary>
        public PagingCollectionView(IList innerList, int itemsPerPage)
            : base(innerList)
        {
            _innerList = innerList;
            _itemsPerPage = itemsPerPage;
        }


        /// <summary>
        /// Position of the page's first item in the inner list: page 3 at 10 per page starts at 20.
        /// </summary>
        int _startIndex
        {
            get
            {
                return (_currentPage - 1) * _itemsPerPage;
            }
        }

        public int ListCount
        {
            get
            {
                return _innerList.Count;
            }
        }

        public int CurrentPage
        {
            get
            {
                return this._currentPage;
            }
            set
            {
                this._currentPage = value;
            }
        }
        public int ItemsPerPage
        {
            get
            {
                return _itemsPerPage;
            }
        }
        public int PageCount
        {
            get
            {
                // Ceiling division: 25 items at 10 per page gives (25 + 9) / 10 = 3 pages, and an
                // empty list gives 0.
                return (ListCount + this.ItemsPerPage - 1) / this.ItemsPerPage;
            }
        }

        public override int Count
        {
            get
            {
                // The last page can be partial: 25 items, page 3, 10 per page gives 5. A page past
                // the end of the list holds none.
                if (_itemsPerPage < this.ListCount - (this.CurrentPage - 1) * _itemsPerPage)
                {
                    return _itemsPerPage;
                }
                else
                {
                    return Math.Max(0, this.ListCount - (this.CurrentPage - 1) * _itemsPerPage);
                }
            }
        }

        public override object GetItemAt(int index)
        {
            // The index is taken modulo the page size and offset by the page start, so on page 3
            // at 10 per page, index 4 reads item 24.
            int differ = index % _itemsPerPage;
            return _innerList[_startIndex + differ];

        }

        public void UpdateInnertList(IList innerList)
        {
            _innerList = innerList;
        }

  
    }
}
