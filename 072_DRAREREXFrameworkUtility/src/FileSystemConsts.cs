namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The file extensions (without the dot) the file pickers of the client offer, as FileFilterHelper takes them.
    /// </summary>
    public static class FileSystemConsts
    {
        /// <summary>Sound files a speaker or an audio monitor plays.</summary>
        public static readonly string[] AUDIO_FILE_EXTENSIONS = { "wav", "mp3" };

        /// <summary>Pictures laid over exported video as a watermark.</summary>
        public static readonly string[] WATERMARK_FILE_EXTENSIONS = { "png", "jpg", "jpeg", "bmp" };

        /// <summary>Pictures shown on a message board.</summary>
        public static readonly string[] IMAGE_FILE_EXTENSIONS = { "png", "jpg", "jpeg", "bmp" };
    }
}
