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
            // The whole stream is read from the start, calling Read until all Length bytes have
            // arrived or the stream ends. The cast limits the length to int.
            inputStream.Position = 0;
            var buffer = memoryStream.GetBuffer();
            var count = (int)inputStream.Length;
            var offset = 0;
            int read;
            while (offset < count && (read = inputStream.Read(buffer, offset, count - offset)) > 0)
            {
                offset += read;
            }
            memoryStream.SetLength(offset);
            memoryStream.Position = 0;

            return memoryStream;
        }
    }
}
