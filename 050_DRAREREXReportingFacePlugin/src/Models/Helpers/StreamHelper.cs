/*
 * Reads a whole seekable stream from its start into a byte array of exactly the right size, then
 * puts the caller's position back.
 */
using System.IO;

namespace DRAREREX.Reporting.FacePlugin.Models.Helpers
{
    static class StreamHelper
    {
        #region Methods

        public static byte[] ReadAllBytes(Stream source)
        {
            var initialPositon = source.Position;
            source.Position = 0;
            try
            {
                byte[] readBuffer = new byte[4096];
                
                int totalBytesRead = 0;
                int bytesRead;

                // Each read fills the free tail of the buffer. When the buffer is full, one extra
                // byte is read as a probe. If that byte exists, the buffer doubles and the byte is
                // stored. For example, a 5000-byte stream fills 4096 bytes, probes byte 4097,
                // grows the buffer to 8192 and then reads the remaining 903 bytes.
                while ((bytesRead = source.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = source.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            
                            System.Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            System.Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;

                // Trims the buffer to the bytes actually read; a stream of exactly 4096 bytes
                // returns the buffer itself.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    System.Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }

                return buffer;
            }
            finally
            {
                // The position is restored even when a read throws.
                source.Position = initialPositon;
            }
        }

        #endregion
    }
}
