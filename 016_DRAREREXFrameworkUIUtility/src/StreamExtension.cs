using System.IO;

namespace DRAREREX.Framework.UI.Utility
{
    public static class StreamExtension
    {
        public static MemoryStream ReadIntoMemory(this Stream inputStream)
        {
            var memoryStream = new MemoryStream();

            // A null or empty input gives an empty stream instead of throwing. The input must
            // support Length, so it must be seekable.
            if (inputStream == null || inputStream.Length == 0)
            {
                return memoryStream;
            }

            memoryStream.SetLength(inputStream.Length);
            // A single Read call, whose return value is not checked; the stream is assumed to hand
            // over all Length bytes in one call. The cast limits the length to int.
            inputStream.Read(memoryStream.GetBuffer(), 0, (int)inputStream.Length);
            memoryStream.Position = 0;

            return memoryStream;
        }
    }
}
