using System.Collections.Generic;
using System.Collections.Specialized;

namespace TorteDex.ComponentModel
{
    /// <summary>
    /// A collection that notifies its changes.
    /// </summary>
    public interface IObservableCollection<T> : ICollection<T>, INotifyCollectionChanged
    {
    }
}
