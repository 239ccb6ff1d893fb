namespace DRAREREX.Utility
{
    /// <summary>
    /// The constants that are used systemwide
    /// </summary>
    public class GlobalConsts
    {
        /// <summary>
        /// GUID text in braces. Being const, these can be used as attribute arguments and switch
        /// labels.
        /// </summary>
        public const string CLOSE_BUTTON_SKIN_ID = "{E0EB6D1A-7778-4560-81B3-F144414E2F97}";
        public const string SAVE_BUTTON_SKIN_ID = "{8A22BB3A-3F58-4439-9480-716630FE5DEA}";

        public const string WATERMARK_SECRET = "<WATERMARK_SECRET>";
        public const string WATERMARK_UTILITY_PATH = "watermark.exe";

        /// <summary>
        /// Static fields, not const: they can be reassigned at run time, and other assemblies read
        /// the current value instead of a copy compiled into them.
        /// </summary>
        public static string REGISTRY_KEY_ASIP = @"Software\NorviVio\LanriNixIP";
        public static string REGISTRY_KEY_ASIP_LOCALMACHINE = @"SOFTWARE\NorviVio\LanriNix";

        public const string THREE_POINTS_TEXT = "...";
        public const string CLIENT_NAME = "ObvetixNext.exe";
        public const string LICENSE_TOOL_NAME = "LicenseTool.exe";
        public const string NGP_HOST_SERVICE_NAME = "NGP_Host_Service";

        /// <summary>
        /// 1024 * 1024 * 1024 = 1,073,741,824 bytes (1 GiB). This is int arithmetic, so doubling
        /// the factor would overflow Int32.
        /// </summary>
        public const int MIN_ARCHIVE_SIZE_IN_BYTE = 1024 * 1024 * 1024;

        public const string GUI_THREAD_NAME = "GUI";

        public const uint ARCHIVE_TO_CAMERA_FULL_WRITING_MODE_FRAMERATE = 0;

        /// Time constants
        public const long NUMBER_OF_SECONDS_IN_DAY = 60 * 60 * 24;
        public const long NUMBER_OF_SECONDS_IN_MINUTE = 60;
        public const long NUMBER_OF_MINUTES_IN_HOUR = 60;
        public const long NUMBER_OF_HOURS_IN_DAY = 24;

        /// Size constants
        public const long NUMBER_OF_BYTES_IN_KILOBYTE = 1024;
        public const long NUMBER_OF_BITS_IN_BYTE = 8;
        /// <summary>
        /// Each size is derived from the one before it. 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        public const long NUMBER_OF_BYTES_IN_MEGABYTE = NUMBER_OF_BYTES_IN_KILOBYTE * 1024;
        public const long NUMBER_OF_BYTES_IN_GIGABYTE = NUMBER_OF_BYTES_IN_MEGABYTE * 1024;
        /// <summary>
        /// 1024^4 = 1,099,511,627,776 bytes. This needs long; it would not fit in int.
        /// </summary>
        public const long NUMBER_OF_BYTES_IN_TERABYTE = NUMBER_OF_BYTES_IN_GIGABYTE * 1024;

        /// <summary>
        /// Plain counts, unlike the byte sizes above. Note this one is long and the next is int.
        /// </summary>
        public const long NUMBER_OF_MEGABYTES_IN_GIGABYTE = 1024;
        public const int NUMBER_OF_GIGABYTES_IN_TERABYTE = 1024;

        /// OpenGL constants
        public const string OPENGL_LIB_NAME = "opengl32.dll";
        /// <summary>
        /// Together with the major version below, this gives a minimum of 1.3.
        /// </summary>
        public const int OPENGL_LIB_MIN_MINOR_VERSION = 3;
        public const int OPENGL_LIB_MIN_MAJOR_VERSION = 1;

        /// Aspect ratio
        public const float NORMAL_ASPECT_RATIO = 4.0f / 3.0f;


        /// <summary>
        /// Sentinel for "no id". It is short, so it widens to any signed id type without a cast.
        /// </summary>
        public const short UNDEFINED_ID = -1;

        /// <summary>
        /// PTZ Preset min number value: 0
        /// </summary>
        public const int DEFAULT_MIN_PRESET_NUMBER_VALUE = 0;

        /// <summary>
        /// PTZ Preset max number value: 99
        /// </summary>
        public const int DEFAULT_MAX_PRESET_NUMBER_VALUE = 99;

        /// <summary>
        /// Max channel Id: 8 192 (2^13)
        /// </summary>
        public const int MAX_CHANNEL_ID = 8192;

        /// <summary>
        /// Default font name - Verdana
        /// </summary>
        public const string DEFAULT_FONT_NAME = "Verdana";

        /// <summary>
        /// Pixel font type
        /// </summary>
        public const string PIXEL_FONT = "hooge 05_55 Cyr2";

        /// <summary>
        /// Font with short space between symbols
        /// </summary>
        public const string SHORT_SPACE_FONT = "Microsoft Sans Serif";

        /// <summary>
        /// Date pattern with milliseconds.
        /// </summary>
        public const string DATE_TIME_PRECISE_FORMAT = "dd'.'MM'.'yy HH':'mm':'ss'.'fff";

        /// <summary>
        /// Time pattern precise to seconds.
        /// </summary>
        public const string DATE_TIME_FORMAT = "HH':'mm':'ss";

        /// <summary>
        /// Float comparison precision
        /// </summary>
        public const int FLOAT_COMPARISON_PRECISION = 6;

        /// <summary>
        /// Resource Base name
        /// </summary>
        public const string RESOURCE_BASE_NAME = "DRAREREX.Framework.UI.ImageResources";

        /// <summary>
        /// Resource Assembly Name
        /// </summary>
        public const string RESOURCE_ASSEMBLY_NAME = "DRAREREX.Framework.UI.ImageResources.dll";

        /// <summary>
        /// Type of file name for AVI files.
        /// </summary>
        public const string AVI_FILE_NAME_PATTERN = "{0}_{1} [{2} - {3}]";

        /// <summary>
        /// Type of file name for Snapshot files.
        /// </summary>
        public const string SNAPSHOT_FILE_NAME_PATTERN = "{0}_{1} [{2}].jpg";

        /// <summary>
        /// IODevice sound volume like percents in range [0-100] and format int16
        /// </summary>
        public const short DEFAULT_SOUND_VOLUME_IN_PERCENTS = 50;

        /// <summary>
        /// Tracking history queue maximum depth
        /// </summary>
        public const uint TRACKING_HISTORY_QUEUE_MAX_DEPTH = 50;

        /// <summary>
        /// Tracking history queue updating interval
        /// </summary>
        public const uint TRACKING_HISTORY_QUEUE_UPDATING_INTERVAL_IN_MILLISECONDS = 100;

        /// <summary>
        /// Unconditionally
        /// </summary>
        public const int AUTOMATIC_ALERT_UNCONDITIONAL_TTL_IN_DAYS = 24;

        /// <summary>
        /// A single space, used as a separator.
        /// </summary>
        public const string ONE_SPACE_DELIMETER = " ";

        public const string DEFAULT_IP_ADDRESS = "0.0.0.0";

        public const string LOCALHOST_NAME = "LOCALHOST";

        /// <summary>
        /// The smallest form is 1024 x 768.
        /// </summary>
        public const int MIN_FORM_WIDTH = 1024;

        public const int MIN_FORM_HEIGHT = 768;

        /// <summary>
        /// Height is listed before width. The smallest frame is 250 wide by 220 high.
        /// </summary>
        public const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 220;

        public const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 250;

        /// <summary>
        /// Half a second.
        /// </summary>
        public const int DISCOVERING_HOSTS_DELAY_IN_MILLISECONDS = 500;

        /// <summary>
        /// Stored as a fraction, not a percent. With 400 GB free, 0.25 gives 100 GB for the
        /// archive.
        /// </summary>
        public const double DEFAULT_PERCENT_OF_SYSTEM_DISK_FREE_SPACE_FOR_ARCHIVE = 0.25;

        /// <summary>
        /// Maximum timeline range in seconds to display shift rotations
        /// </summary>
        public const int MAX_TIMELINE_RANGE_IN_SECONDS_FOR_DISPLAYING_SHIFT_ROTATIONS = 864000; //10 days    

        public const string ARCHIVE_FILE_NAME = "archive.afs";

        /// <summary>
        /// Default time interval for error informer windows when no messages should be displayed.
        /// </summary>
        public const double DEFAULT_TIMEOUT_IN_MILLISECONDS_FOR_ERROR_MESSAGES_BLACK_LIST = 60000;

        /// <summary>
        /// A byte is enough, since 100 fits in 0..255.
        /// </summary>
        public const byte HUNDRED_PERCENTS = 100;

        /// <summary>
        /// The tooltip stays for 5 s, appears after 0.5 s and hides 0.1 s after the pointer leaves.
        /// </summary>
        public const int TOOLTIPINFO_SHOW_TIME_IN_MILLISECONDS = 5000;

        public const int TOOLTIPINFO_INITIAL_DELAY_IN_MILLISECONDS = 500;

        public const int TOOLTIPINFO_HIDE_DELAY_IN_MILLISECONDS = 100;

        /// <summary>
        /// Default ALPHA Channel for NGP
        /// </summary>
        public const int DEFAULT_ALPHA = 255;
    }
}
