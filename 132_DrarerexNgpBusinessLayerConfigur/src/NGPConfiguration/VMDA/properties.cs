/*
 * Replication settings for XML serialization: a ReplicationsConfig holds a storage path and a
 * vector of ReplicationsSource entries, each naming a source storage, a source and a start time
 * kept as plain text.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.VMDA
{
    using System.Xml.Serialization;
    using garvito.ngp.Common.Config;

    public class ReplicationsSource
    {
        [XmlElement("source_storage")]
        public string sourceStorage = "";

        [XmlElement("source_name")]
        public string sourceName = "";

        [XmlElement("start_time")]
        public string startTime = "";
    }

    public class ReplicationsConfig
    {
        [XmlElement("storage_path")]
        public string storagePath = "";

        [XmlElement("sources")]
        public BoostVector<ReplicationsSource> sources = new BoostVector<ReplicationsSource>();
    }
}
