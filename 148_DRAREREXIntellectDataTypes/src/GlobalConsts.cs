/*
 * Collects values shared across the application: UI skin IDs, executable and service names,
 * registry paths, unit conversions, limits, fonts, formats and file name patterns. Most members
 * are const, which C# copies into every assembly that reads them, so changing one means rebuilding
 * those assemblies. The two registry paths are static non-readonly strings, which are read at run
 * time and can be reassigned by any code.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public class GlobalConsts
    {

        public const string CLOSE_BUTTON_SKIN_ID = "{E0EB6D1A-7778-4560-81B3-F144414E2F97}";
        public const string SAVE_BUTTON_SKIN_ID = "{8A22BB3A-3F58-4439-9480-716630FE5DEA}";
        public static string REGISTRY_KEY_ASIP = @"Software\NorviVio\LanriNixIP";
        public static string REGISTRY_KEY_ASIP_LOCALMACHINE = @"SOFTWARE\NorviVio\LanriNix";

        public const string WATERMARK_SECRET = "<WATERMARK_SECRET>";
        public const string WATERMARK_UTILITY_PATH = "watermark.exe";
        public const string THREE_POINTS_TEXT = "...";
        public const string CLIENT_NAME = "ObvetixNext.exe";
        public const string LICENSE_TOOL_NAME = "LicenseTool.exe";
        public const string NGP_HOST_SERVICE_NAME = "NGP_Host_Service";

        /// <summary>
        /// Минимальный размер архива. Если размер,отведенный под архив меньше этого числа - архивация не будет производиться
        /// </summary>
        public const int MIN_ARCHIVE_SIZE_IN_BYTE = 1073741824; 

        public const string GUI_THREAD_NAME = "GUI";
        
        public const uint ARCHIVE_TO_CAMERA_FULL_WRITING_MODE_FRAMERATE = 0;
        /// <summary>
        /// 60 × 60 × 24 = 86400 seconds.
        /// </summary>
        public const long NUMBER_OF_SECONDS_IN_DAY = 60 * 60 * 24;
        public const long NUMBER_OF_SECONDS_IN_MINUTE = 60;
        public const long NUMBER_OF_MINUTES_IN_HOUR = 60;
        public const long NUMBER_OF_HOURS_IN_DAY = 24;
        public const long NUMBER_OF_BYTES_IN_KILOBYTE = 1024;
        public const long NUMBER_OF_BITS_IN_BYTE = 8;
        /// <summary>
        /// The unit constants are powers of 1024, not 1000.
        /// </summary>
        public const long NUMBER_OF_BYTES_IN_MEGABYTE = 1048576; // 1024 * NUMBER_OF_BYTES_IN_KILOBYTE
        public const long NUMBER_OF_BYTES_IN_GIGABYTE = 1073741824; // 1024 * NUMBER_OF_BYTES_IN_MEGABYTE
        public const long NUMBER_OF_BYTES_IN_TERABYTE = 1099511627776; // 1024 * NUMBER_OF_BYTES_IN_GIGABYTE
        public const long NUMBER_OF_MEGABYTES_IN_GIGABYTE = 1024; // NUMBER_OF_BYTES_IN_GIGABYTE / NUMBER_OF_BYTES_IN_MEGABYTE
        public const int NUMBER_OF_GIGABYTES_IN_TERABYTE = 1024; // NUMBER_OF_BYTES_IN_TERABYTE / NUMBER_OF_BYTES_IN_GIGABYTE

        public const string OPENGL_LIB_NAME = "opengl32.dll";
        /// <summary>
        /// Together with the major version below, this gives a minimum library version of 1.3.
        /// </summary>
        public const int OPENGL_LIB_MIN_MINOR_VERSION = 3;
        public const int OPENGL_LIB_MIN_MAJOR_VERSION = 1;

        /// <summary>
        /// 4f/3 is a float of about 1.3333, so comparisons need tolerance.
        /// </summary>
        public const float NORMAL_ASPECT_RATIO = 4f/3;
        public const short UNDEFINED_ID = -1;
        public const int DEFAULT_MIN_PRESET_NUMBER_VALUE = 0;
        /// <summary>
        /// With the minimum of 0, presets run from 0 to 99, which is 100 values.
        /// </summary>
        public const int DEFAULT_MAX_PRESET_NUMBER_VALUE = 99;
        public const int MAX_CHANNEL_ID = 8192;
        
        public const string DEFAULT_FONT_NAME = "Verdana";
        public const string PIXEL_FONT = "hooge 05_55 Cyr2";
        public const string SHORT_SPACE_FONT = "Microsoft Sans Serif";
        /// <summary>
        /// Quoting the separators keeps ':' and '.' literal in every culture, because an unquoted
        /// ':' in a custom format becomes the culture's time separator. Output has the form
        /// dd.MM.yy HH:mm:ss.fff.
        /// </summary>
        public const string DATE_TIME_PRECISE_FORMAT = "dd'.'MM'.'yy HH':'mm':'ss'.'fff";
        public const string DATE_TIME_FORMAT = "HH':'mm':'ss";
        public const int FLOAT_COMPARISON_PRECISION = 6;

        public const string RESOURCE_BASE_NAME = "DRAREREX.Framework.UI.ImageResources";
        public const string RESOURCE_ASSEMBLY_NAME = "DRAREREX.Framework.UI.ImageResources.dll";
        /// <summary>
        /// This is a composite format string taking four arguments, and the snapshot pattern below
        /// takes three. Callers must pass exactly that many, or String.Format throws
        /// FormatException.
        /// </summary>
        public const string AVI_FILE_NAME_PATTERN = "{0}_{1} [{2} - {3}]";
        public const string SNAPSHOT_FILE_NAME_PATTERN = "{0}_{1} [{2}].jpg";

        public const short DEFAULT_SOUND_VOLUME_IN_PERCENTS = 50; 

        public const uint TRACKING_HISTORY_QUEUE_MAX_DEPTH = 50; 
        public const uint TRACKING_HISTORY_QUEUE_UPDATING_INTERVAL_IN_MILLISECONDS = 100;
        public const int AUTOMATIC_ALERT_UNCONDITIONAL_TTL_IN_DAYS = 24;

        public const string ONE_SPACE_DELIMETER = " "; 
        public const string DEFAULT_IP_ADDRESS = "0.0.0.0";
        public const string LOCALHOST_NAME = "LOCALHOST";
        public const int MIN_FORM_WIDTH = 1024;
        public const int MIN_FORM_HEIGHT = 768;
        public const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 220;
        public const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 250;
        public const int DISCOVERING_HOSTS_DELAY_IN_MILLISECONDS = 500;
        /// <summary>
        /// This is a fraction, 0.25 meaning 25 %, not a percentage number.
        /// </summary>
        public const double DEFAULT_PERCENT_OF_SYSTEM_DISK_FREE_SPACE_FOR_ARCHIVE = 0.25;
        /// <summary>
        /// 864000 seconds is 10 days, that is 10 × 86400.
        /// </summary>
        public const int MAX_TIMELINE_RANGE_IN_SECONDS_FOR_DISPLAYING_SHIFT_ROTATIONS = 864000;
        public const string ARCHIVE_FILE_NAME = "archive.afs";
        /// <summary>
        /// 60000 ms is one minute. The value is stored as a double.
        /// </summary>
        public const double DEFAULT_TIMEOUT_IN_MILLISECONDS_FOR_ERROR_MESSAGES_BLACK_LIST = 60000;
        public const byte HUNDRED_PERCENTS = 100;

        /// <summary>
        /// All tooltip timings are in milliseconds.
        /// </summary>
        public const int TOOLTIPINFO_SHOW_TIME_IN_MILLISECONDS = 5000;
        public const int TOOLTIPINFO_INITIAL_DELAY_IN_MILLISECONDS = 500;
        public const int TOOLTIPINFO_HIDE_DELAY_IN_MILLISECONDS = 100;

        /// <summary>
        /// 255 is the largest 8-bit alpha value, meaning fully opaque.
        /// </summary>
        public const int DEFAULT_ALPHA = 255;
    }
}
