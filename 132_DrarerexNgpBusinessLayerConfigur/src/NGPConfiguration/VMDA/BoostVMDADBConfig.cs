/*
 * XML-serializable database settings: retention days, free space limit, path, credentials, a
 * vector of source names and a vector of replication entries.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.VMDA
{
    using System.Xml.Serialization;
    using garvito.ngp.Common.Config;

    public class BoostVMDADBConfig : BoostConfig
    {
        /**
         * Boostable params
         */
        [XmlElement("days_keep")]
        public int daysKeep;

        /// <summary>
        /// Like daysKeep, this field has no initializer and stays 0 until set.
        /// </summary>
        [XmlElement("free_space_limit")]
        public int freeSpaceLimit;

        /// <summary>
        /// Defaults to a dash, not an empty string.
        /// </summary>
        [XmlElement("path")]
        public string path = "-";

        [XmlElement("username")]
        public string username = "";

        [XmlElement("password")]
        public string password = "";

        [XmlElement("sources")]
        public BoostVector<string> sources = new BoostVector<string>();

        [XmlElement("replications")]
        public BoostVector<ReplicationsConfig> replications = new BoostVector<ReplicationsConfig>();
    }
}
