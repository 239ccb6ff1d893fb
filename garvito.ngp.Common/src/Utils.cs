using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Process-wide helpers of the ngp services: the plain-text service log (InitLogger/Log/ShutdownLogger),
    /// the ports of the platform, posix time strings and fourcc codes.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Threshold of the service log: a message is written when its level is not above the threshold.
        /// DEBUG and Debug are the spellings callers use for LOG_LEVEL_DEBUG.
        /// </summary>
        public enum ELogLevel
        {
            LOG_LEVEL_ERROR = 0,
            LOG_LEVEL_WARNING = 1,
            LOG_LEVEL_INFO = 2,
            LOG_LEVEL_DEBUG = 3,
            DEBUG = LOG_LEVEL_DEBUG,
            Debug = LOG_LEVEL_DEBUG
        }

        /// <summary>Port of the platform's naming service when NGP_PORT_BASE does not name another.</summary>
        public const int DEFAULT_TAO_MAIN_PORT = 20111;

        private static readonly object _logLock = new object();
        private static TextWriter _logWriter;
        private static ELogLevel _logLevel = ELogLevel.LOG_LEVEL_DEBUG;

        /// <summary>
        /// First port of the platform: the NGP_PORT_BASE environment variable, else DEFAULT_TAO_MAIN_PORT.
        /// </summary>
        public static int NgpPortBase
        {
            get
            {
                int port;
                string value = Environment.GetEnvironmentVariable("NGP_PORT_BASE");
                if (!string.IsNullOrEmpty(value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
                {
                    return port;
                }
                return DEFAULT_TAO_MAIN_PORT;
            }
        }

        /// <summary>The naming service listens on the first port of the platform.</summary>
        public static int TaoMainPort
        {
            get { return NgpPortBase; }
        }

        /// <summary>
        /// Opens (appends to) the service log. A relative file name is taken from the current directory.
        /// A second call closes the previous log first.
        /// </summary>
        public static void InitLogger(string fileName, ELogLevel level)
        {
            lock (_logLock)
            {
                CloseLog();
                StreamWriter writer = new StreamWriter(new FileStream(Path.GetFullPath(fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
                writer.AutoFlush = true;
                _logWriter = writer;
                _logLevel = level;
            }
        }

        /// <summary>Changes the threshold of the service log.</summary>
        public static void ChangeLogLevel(ELogLevel level)
        {
            lock (_logLock)
            {
                _logLevel = level;
            }
        }

        public static void ShutdownLogger()
        {
            lock (_logLock)
            {
                CloseLog();
            }
        }

        private static void CloseLog()
        {
            if (_logWriter != null)
            {
                _logWriter.Dispose();
                _logWriter = null;
            }
        }

        /// <summary>Writes a debug-level line; the arguments are formatted as in string.Format.</summary>
        public static void Log(string format, params object[] args)
        {
            Write(ELogLevel.LOG_LEVEL_DEBUG, args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        /// <summary>Writes the exception as an error-level line.</summary>
        public static void Log(Exception e)
        {
            Write(ELogLevel.LOG_LEVEL_ERROR, e.ToString());
        }

        /// <summary>Writes the formatted message and the exception as an error-level line.</summary>
        public static void Log(Exception e, string format, params object[] args)
        {
            Write(ELogLevel.LOG_LEVEL_ERROR, (args == null || args.Length == 0 ? format : string.Format(format, args)) + Environment.NewLine + e);
        }

        private static void Write(ELogLevel level, string message)
        {
            lock (_logLock)
            {
                if (_logWriter == null || level > _logLevel)
                {
                    return;
                }
                _logWriter.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}",
                    DateTime.Now, Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture), message);
            }
        }

        /// <summary>
        /// Posix time string of the platform, e.g. 2024-01-31 10:00:01.5 gives "20240131T100001.500000".
        /// </summary>
        public static string ToPosixString(this DateTime time)
        {
            return time.ToString("yyyyMMdd'T'HHmmss.ffffff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a posix time string with or without fractional seconds ('.' or ',' before them); the
        /// result has Kind Utc, as the platform keeps its times in UTC.
        /// </summary>
        public static DateTime ParsePosixTime(this string posixTime)
        {
            string text = posixTime.Replace(',', '.');
            int dot = text.IndexOf('.');
            DateTime result = DateTime.ParseExact(dot < 0 ? text : text.Substring(0, dot), "yyyyMMdd'T'HHmmss",
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            if (dot >= 0)
            {
                string fraction = (text.Substring(dot + 1) + "0000000").Substring(0, 7);
                result = result.AddTicks(long.Parse(fraction, CultureInfo.InvariantCulture));
            }
            return result;
        }

        /// <summary>Packs four characters into a little-endian fourcc code, first character in the low byte.</summary>
        public static int MakeFourcc(char c0, char c1, char c2, char c3)
        {
            return (byte)c0 | ((byte)c1 << 8) | ((byte)c2 << 16) | ((byte)c3 << 24);
        }

        public static bool FourccIsEqualToInt(char c0, char c1, char c2, char c3, int value)
        {
            return MakeFourcc(c0, c1, c2, c3) == value;
        }

        /// <summary>
        /// The id part of an access point that ends in "name:id" ("hosts/H/DeviceIpint.1/ioDevice:2" gives "2"); the
        /// whole text when it has no colon.
        /// </summary>
        public static string ComplexAccessPoint2Id(string accessPoint)
        {
            return accessPoint.Substring(accessPoint.LastIndexOf(':') + 1);
        }

        /// <summary>
        /// Whether a device's embedded storages count as offline analytics. No vendor or driver is known to be
        /// without it, so every device is taken as supporting it: its storages then go through the OfflineAnalytics
        /// licence check.
        /// </summary>
        public static bool IsOfflineAnalyticsSupported(string vendor, string driverName)
        {
            return true;
        }
    }
}
