/*
 * Sorts the list in place when a bound grid asks for it. ApplySortCore orders the items by the
 * chosen property, reverses them for descending order, writes them back into the list and raises a
 * single Reset so the grid redraws. The overridden properties report this sort state, and
 * RemoveSortCore clears it without restoring the earlier order.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// Binding list that a grid can sort by clicking a column header: it sorts the items by the
    /// bound property, ascending or descending.
    /// </summary>
    public class GridViewSortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private ListSortDirection sortDirection;
        private PropertyDescriptor sortProperty;

        public GridViewSortableBindingList()
        {
        }

        /// <summary>
        /// Wraps the given list, so a sort reorders that list's own items.
        /// </summary>
        public GridViewSortableBindingList(IList<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Null values come first in ascending order; values that are not IComparable compare by text.
            IComparer comparer = Comparer.Default;
            // OrderBy is stable, so items with equal keys keep their order when ascending; the
            // descending pass reverses the whole list, equal items included.
            var sorted = Items.OrderBy(item => prop.GetValue(item), Comparer<object>.Create((x, y) => Compare(comparer, x, y))).ToList();
            if (direction == ListSortDirection.Descending)
                sorted.Reverse();

            // Writing through Items rather than the public indexer raises no event per item; the
            // single Reset below covers them all.
            for (int i = 0; i < sorted.Count; i++)
                Items[i] = sorted[i];

            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Item order is not restored, and sortDirection keeps its last value.
            isSorted = false;
            sortProperty = null;
        }

        private static int Compare(IComparer comparer, object x, object y)
        {
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;
            // Example: the ints 2 and 10 compare as numbers, so 2 comes first; an int 2 and a long
            // 10 differ in type and compare as text, so "10" comes first.
            if (x is System.IComparable && x.GetType() == y.GetType())
                return comparer.Compare(x, y);
            return string.Compare(x.ToString(), y.ToString(), System.StringComparison.CurrentCulture);
        }
    }
}
