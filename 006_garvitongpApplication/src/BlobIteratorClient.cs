/*
 * Converts a BlobIterator into a byte array or into a read-only Stream.
 */
using omg.org.CosNaming;
using garvito.ru.InfraServer;
using System.IO;
using garvito.ngp.Common;

namespace garvito.ngp.Application {
    public class BlobIteratorClient {
        /// <summary>
        /// Fetches the whole blob in one GetContent call, from offset 0 over the length reported by
        /// GetInfo. It then destroys the iterator, which cannot be used afterwards.
        /// </summary>
        public static byte[] ToBytes(BlobIterator blob, out string contentType, out string contentCharset) {
            long len;
            blob.GetInfo(out len, out contentType, out contentCharset);
            byte[] res = blob.GetContent(0, len);
            blob.Destroy();
            return res;
        }

        public static byte[] ToBytes(BlobIterator blob) {
            string contentType, contentCharset;
            return ToBytes(blob, out contentType, out contentCharset);
        }

        /// <summary>
        /// The stream keeps the iterator alive, fetches content on each Read, and destroys the
        /// iterator when it is closed.
        /// </summary>
        public static Stream ToStream(BlobIterator blob, out string contentType, out string contentCharset) {
            return new BlobIteratorStream(blob, out contentType, out contentCharset);
        }

        public static Stream ToStream(BlobIterator blob) {
            return new BlobIteratorStream(blob);
        }
    }
}
