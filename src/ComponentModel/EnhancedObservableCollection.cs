using System;
using System.Collections.ObjectModel;

namespace TorteDex.ComponentModel
{
    /// <summary>
    /// An observable collection that can keep its items unique and refuse nulls.
    /// </summary>
    public class EnhancedObservableCollection<T> : ObservableCollection<T>, IObservableCollection<T>
    {
        private readonly bool _uniqueItems;
        private readonly bool _allowNulls;

        /// <param name="uniqueItems">An item already held is not added again.</param>
        /// <param name="allowNulls">Where false, adding a null throws ArgumentNullException.</param>
        public EnhancedObservableCollection(bool uniqueItems, bool allowNulls)
        {
            _uniqueItems = uniqueItems;
            _allowNulls = allowNulls;
        }

        protected override void InsertItem(int index, T item)
        {
            if (!_allowNulls && item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (_uniqueItems && Contains(item))
            {
                return;
            }
            base.InsertItem(index, item);
        }
    }
}
