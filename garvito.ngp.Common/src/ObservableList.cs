using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garvito.ngp.Common
{
    /// <summary>
    /// A list that tells its subscribers of each change (CollectionChanged, PropertyChanged).
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
