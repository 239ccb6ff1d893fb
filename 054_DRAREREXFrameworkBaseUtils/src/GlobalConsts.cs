using System;
using System.IO;

namespace DRAREREX.Framework.BaseUtils
{
    /// <summary>
    /// The constants that are used systemwide: the file names of the suite's programs.
    /// </summary>
    public static class GlobalConsts
    {
        public const string MainProgramFileName = "IntellectX.exe";
        public const string OldMainProgramFileName = "ObvetixNext.exe";
        public const string ConfiguratorProgramFileName = "Configurator.exe";
        public const string BackupToolFileName = "BackupTool.exe";
        public const string LicenseToolFileName = "LicenseTool.exe";
        public const string LogRotateFileName = "LogRotate.exe";
        public const string TrayToolFileName = "TrayTool.exe";
        public const string CmdToolFileName = "CmdTool.exe";

        /// <summary>
        /// The characters that separate the keywords of a search text.
        /// </summary>
        public static readonly char[] KEYWORD_SEPARATORS = { ' ', '\t', '\r', '\n' };

        /// <summary>
        /// The Guid of a standard number (a predefined layout, ...): the number in its first field,
        /// zeros elsewhere.
        /// </summary>
        public static Guid ToGuid(int value)
        {
            return new Guid(value, 0, 0, new byte[8]);
        }

        /// <summary>
        /// The watermark utility lies beside the running program.
        /// </summary>
        public static string GetWatermarkUtilityPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "watermark.exe");
        }

        /// <summary>
        /// The access point of a node's video wall, under the node's own "hosts/" access point (the form is chosen
        /// here: nothing else names it).
        /// </summary>
        public static string GetVideoWallAccessPoint(string nodeName) => "hosts/" + nodeName + "/VideoWall";

        /// <summary>
        /// The earliest time an archive query covers: the start of the server's timestamps.
        /// </summary>
        public static readonly DateTime ARCHIVE_BEGIN_LIMITER = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // The margin a selected video frame keeps around it in idle mode (133 VideoChannel).
        public static readonly System.Windows.Forms.Padding SELECTED_VIDEO_FRAME_OFFSET = new System.Windows.Forms.Padding(2);

        // The viewport a video is drawn in before its cell's size is known (003 PanomorphVideoRenderer, 133 heat map).
        public static readonly System.Drawing.Size DEFAULT_VIEW_PORT_SIZE = new System.Drawing.Size(640, 480);

        // The smallest viewport a panomorph (fish-eye) channel asks for (119 LayoutMonitorController, 133 BaseDewarpController).
        public static readonly System.Drawing.Size PanomorphViewportMinSize = DEFAULT_VIEW_PORT_SIZE;

        // The viewport of the security policy's watermark preview before the preview has a size (111 SecurityPolicyWatermarkPreviewController).
        public static readonly System.Drawing.Size DEFAULT_WATERMARK_PREVIEW_SIZE = DEFAULT_VIEW_PORT_SIZE;

        // The height of the main window's top panel; a button placed on it is at least this high (133 VirtualVideoWallButton).
        public const int TOPPANEL_HEIGHT = 40;

        // Moments whose time text is the widest in any format (wide digits, both halves of the day), so a
        // time box sized for them never resizes as the clock runs (133 TimeBox, SystemTimeBox).
        public static readonly DateTime[] WIDEST_TIME_MOMENTS =
        {
            new DateTime(2008, 12, 28, 0, 0, 0),
            new DateTime(2008, 12, 28, 8, 58, 58),
            new DateTime(2008, 12, 28, 10, 58, 58),
            new DateTime(2008, 12, 28, 12, 58, 58),
            new DateTime(2008, 12, 28, 20, 58, 58),
            new DateTime(2008, 12, 28, 22, 58, 58)
        };

        /// <summary>
        /// Separates the parts of a display name ("parent.child").
        /// </summary>
        public const char DISPLAY_NAME_PART_SEPARATOR = '.';
    }
}
