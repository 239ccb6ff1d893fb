using System.IO;
using System.Xml.Serialization;

namespace DRAREREX.Application.LogRotateService
{
    public static class Utils
    {
        public const string CONFIG_FILE_NAME = "config.xml";

        /// <summary>
        /// Reads config.xml of the home folder into cfg; without the file cfg stays as it is. A file
        /// of the old form (camelCase elements, unknown to LogRotateCfg) is read as
        /// LegacyLogRotateCfg and carried over field by field.
        /// </summary>
        public static void LoadCfg(string homeDir, ref LogRotateCfg cfg)
        {
            string path = Path.Combine(homeDir, CONFIG_FILE_NAME);
            if (!File.Exists(path))
            {
                return;
            }
            bool isLegacy = false;
            var serializer = new XmlSerializer(typeof(LogRotateCfg));
            serializer.UnknownElement += (sender, e) => isLegacy = true;
            LogRotateCfg loaded;
            using (FileStream fileStream = File.OpenRead(path))
            {
                loaded = (LogRotateCfg)serializer.Deserialize(fileStream);
            }
            if (isLegacy)
            {
                LegacyLogRotateCfg legacy;
                using (FileStream fileStream = File.OpenRead(path))
                {
                    legacy = (LegacyLogRotateCfg)new XmlSerializer(typeof(LegacyLogRotateCfg)).Deserialize(fileStream);
                }
                loaded = new LogRotateCfg
                {
                    RestrictRetentionPeriod = legacy.restrictRetentionPeriod,
                    RetentionPeriod = legacy.retentionPeriod,
                    RestrictDiskSpace = legacy.restrictDiskSpace,
                    DiskSpace = legacy.diskSpace,
                    ArchiveLocation = legacy.location,
                    ArchivingPeriod = legacy.archivingPeriod,
                    MaxSrvFileSize = legacy.maxSrvFileSize
                };
            }
            cfg = loaded;
        }
    }
}
