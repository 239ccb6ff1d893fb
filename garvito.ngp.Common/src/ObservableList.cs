using System.Collections.ObjectModel;

namespace garvito.ngp.Common
{
    /// <summary>
    /// A list that tells its subscribers of each change (CollectionChanged, PropertyChanged).
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
    }
}
