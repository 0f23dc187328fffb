/*
 * Lets a bound grid sort the list by a column. The base BindingList calls ApplySortCore with the
 * column's property and direction, and that method sorts the wrapped List<T> in place. It then
 * records the sort for the three Core getters and raises a Reset so the grid redraws every row.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Syvevia.Elm.Utilities
{
    /// <summary>
    /// A binding list that a grid can sort by any of its bound properties.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        /// <summary>
        /// The items are copied into a List&lt;T&gt;, which the base class keeps as Items;
        /// ApplySortCore casts Items back to List&lt;T&gt; and relies on this.
        /// </summary>
        public SortableBindingList(IEnumerable<T> items)
            : base(items.ToList())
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

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        /// <summary>
        /// Sorts by the property's values; null comes first in ascending order.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            var items = (List<T>)Items;
            var comparer = Comparer.Default;
            items.Sort((x, y) =>
            {
                var result = comparer.Compare(prop.GetValue(x), prop.GetValue(y));
                // Descending negates the comparison: for values 3 and 5 the result is negative, so
                // 3 comes first ascending and last descending.
                return direction == ListSortDirection.Ascending ? result : -result;
            });

            isSorted = true;
            sortProperty = prop;
            sortDirection = direction;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Only the sort flags are cleared; the items keep their sorted order.
            isSorted = false;
            sortProperty = null;
        }
    }
}
