using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.SharedStorage
{
    /// <summary>
    /// A key-value store under one key prefix, whose records carry revisions: a commit whose
    /// revisions are out of date is refused with XConflict.
    /// </summary>
    public interface IStorage
    {
        IEnumerable<RecordInfo> Commit(IEnumerable<Record> set, IEnumerable<RecordInfo> remove);

        IEnumerable<Record> Get();

        IEnumerable<Record> Get(IEnumerable<string> keys);

        IEnumerable<Record> GetIfChanged(IEnumerable<RecordInfo> recInfo);

        IEnumerable<string> GetNames(bool stopOnSeparator);

        IEnumerable<RecordInfo> GetRevisions(IEnumerable<string> keys);
    }
}
