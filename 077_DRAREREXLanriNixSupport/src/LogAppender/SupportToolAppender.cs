/*
 * A log4net rolling file appender that joins each configured file name to the support logs folder,
 * using Path.Combine, before handing it to the base appender.
 */
using DRAREREX.LanriNix.Support.Const;
using log4net.Appender;
using System.IO;

namespace DRAREREX.LanriNix.Support.LogAppender
{
    public class SupportToolAppender : RollingFileAppender
    {
        public override string File
        {
            get { return base.File; }
            set { base.File = Path.Combine(Locations.SupportLogsFolder, value); }
        }
    }
}
