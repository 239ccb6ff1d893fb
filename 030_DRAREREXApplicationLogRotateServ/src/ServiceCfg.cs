/*
 * Plain data classes with public fields for XML serialization. ServiceCfg names one service and
 * holds its log commands and any number of Config entries. Each Config pairs a log configurator
 * with flags that pick it as a primary or fallback settings source. LogRotateCfg and
 * LegacyLogRotateCfg share the root element config and the same defaults, but their field names
 * differ, so each reads its own XML layout.
 */
using System;
using System.Xml.Serialization;

namespace DRAREREX.Application.LogRotateService
{
    public class LogItem
    {
        public MoveCmd move = new MoveCmd();
        public SetCmd @set = new SetCmd();
    }

    public class Config
    {
        public ILogConfigurator logConfigurator;
        public bool UseAsSettingsSource = false;
        public bool UseAsSettingsSourceFallback = false;
    }

    public class ServiceCfg
    {
        public string DisplayName;
        public string ProgrammaticName;
        public LogItem log = new LogItem();
        /// <summary>
        /// Starts empty rather than null, so readers can iterate it without a null check.
        /// </summary>
        public Config[] config = new Config[0];
    }

    [XmlRoot("config")]
    public class LogRotateCfg
    {
        public bool RestrictRetentionPeriod = true;
        public uint RetentionPeriod = 30;
        public bool RestrictDiskSpace = true;

        // by default 2048 MB
        public UInt32 DiskSpace = 2048 /* MB */;
        public string ArchiveLocation = @"";
        public uint ArchivingPeriod = 24; // in hours
        public uint MaxSrvFileSize = 30; // in MB
    }

    /// <summary>
    /// Old XML without namespace
    /// </summary>
    [XmlRoot("config")]
    public sealed class LegacyLogRotateCfg
    {
        // restrict retention period
        public bool restrictRetentionPeriod = true;
        public uint retentionPeriod = 30;

        // restrict disk space
        public bool restrictDiskSpace = true;

        public UInt32 diskSpace = 2048 /* MB */;
        public string location = @"";
        public uint archivingPeriod = 24; // in hours
        public uint maxSrvFileSize = 30; // in MB
    }
}
