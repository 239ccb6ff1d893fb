using System.IO;

namespace DRAREREX.Framework.UI.Utility
{
    public static class StreamExtension
    {
        public static MemoryStream ReadIntoMemory(this Stream inputStream)
        {
            // A null or empty input gives an empty stream instead of throwing. The input must
            // support Length, so it must be seekable.
            if (inputStream == null || inputStream.Length == 0)
            {
                return new MemoryStream();
            }

            // The whole stream is copied from the start, however few bytes each Read hands over.
            // The buffer is pre-sized to Length; the cast limits the length to int.
            var memoryStream = new MemoryStream((int)inputStream.Length);
            inputStream.Position = 0;
            inputStream.CopyTo(memoryStream);
            memoryStream.Position = 0;

            return memoryStream;
        }
    }
}
