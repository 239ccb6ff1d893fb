using System.Collections.Generic;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.SharedStorage;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Node writes collected to be committed to the configuration storage together (see
    /// ISystemConfigurationStorage.BeginSave); the storage fills in the revisions when it commits.
    /// </summary>
    public class SaveBatch
    {
        public List<Record> PutRecords { get; } = new List<Record>();

        public List<Record> DeleteRecords { get; } = new List<Record>();

        /// <summary>
        /// Puts the stream's content from its start.
        /// </summary>
        public void Put(string node, Stream stream)
        {
            var content = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(content);
            PutRecords.Add(new Record { Key = node, Value = content.ToArray() });
        }

        /// <summary>
        /// Puts the value written in the default format.
        /// </summary>
        public void Put(string node, object value)
        {
            using (var stream = value.SerializeObject())
                Put(node, stream);
        }

        public bool IsEmpty()
        {
            return PutRecords.Count == 0 && DeleteRecords.Count == 0;
        }
    }
}
