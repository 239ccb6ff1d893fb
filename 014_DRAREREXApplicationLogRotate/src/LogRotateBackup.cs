/*
 * XML shape of the settings snapshot that the -b option writes and -r reads back: each service's
 * programmatic name and log level, plus the archiving config and the client rolling limits.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate
{
    public class ServiceLogLevel
    {
        public string ProgrammaticName;
        public ELogLevel Level;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public ServiceLogLevel() { }

        public ServiceLogLevel(string programmaticName, ELogLevel level)
        {
            ProgrammaticName = programmaticName;
            Level = level;
        }
    }

    [XmlRoot("logRotateBackup")]
    public class LogRotateBackup
    {
        public List<ServiceLogLevel> Items = new List<ServiceLogLevel>();
        public LogRotateCfg LogRotateCfg = new LogRotateCfg();
        public LogRollingSettings LogRollingSettings = new LogRollingSettings();
    }
 }
