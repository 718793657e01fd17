using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlServerCe;


namespace Homebuh
{
    /// <summary>
    /// Pairs a list row with the zero-based column it is sorted by. That index must exist in the
    /// row's SubItems.
    /// </summary>
    public class SortWrapper
    {
        internal ListViewItem sortItem;  //ListViewItem we're wrapping
        internal int sortColumn;  //iColumn that we'll sort  -- zero-based

        //Create a wrapper that can be sorted
        public SortWrapper(ListViewItem Item, int iColumn)
        {
            sortItem = Item;
            sortColumn = iColumn;
        }

        //Text's the current iColumn value of the current item
        public string Text
        {
            get
            {
              return sortItem.SubItems[sortColumn].Text;
            }
        }

        // Support sorting of columns.
        public class SortComparer : IComparer
        {
            private bool ascending;

            public SortComparer(bool asc)
            {
                ascending = asc;
            }

            public int Compare(Object x, Object y)
            {
                string a = ((SortWrapper)x).sortItem.SubItems[((SortWrapper)x).sortColumn].Text;
                string b = ((SortWrapper)y).sortItem.SubItems[((SortWrapper)y).sortColumn].Text;


                // Column text is compared as strings, so "10" sorts before "9". The negative
                // multiplier reverses the order for descending sorts.
                return (a.CompareTo(b)) * (ascending ? 1 : -1);
            }
        }
    }

}
