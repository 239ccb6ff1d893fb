/*
 * Serves a blob to remote callers, holding it either as a byte array or as a readable, seekable
 * stream. Each instance adds itself to a transient container on construction, and that container
 * marshals it; Destroy takes it out again. BlobIteratorStream works the other way round: it wraps
 * a BlobIterator as a Stream and fetches one chunk through GetContent for each Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using omg.org.CosNaming;
using garvito.ru.InfraServer;
using BlobIterator_package = garvito.ru.InfraServer.BlobIterator_package;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ngp.Application {
    public class BlobIteratorImpl : BaseCorbaService, BlobIterator {
        IContainerTrans container;
        string contentType;
        string contentCharset;
        byte[] buf;
        Stream stream;

        /// <summary>
        /// The array is stored as given, not copied. Registration comes last, so the container
        /// receives an object whose fields are already set.
        /// </summary>
        public BlobIteratorImpl(IContainerTrans cont, byte[] stream, string a_sContentType, string a_sContentCharset) {
            this.container = cont;
            this.contentType = a_sContentType;
            this.contentCharset = a_sContentCharset;
            this.buf = stream;
            container.Add(this);
        }

        public BlobIteratorImpl(IContainerTrans cont, Stream stream, string a_sContentType, string a_sContentCharset) {
            // Both properties are required because GetContent sets Position and both GetInfo and
            // GetContent read Length.
            if (!stream.CanRead || !stream.CanSeek) {
                throw new ArgumentException();
            }
            this.container = cont;
            this.contentType = a_sContentType;
            this.contentCharset = a_sContentCharset;
            this.stream = stream;
            container.Add(this);
        }

        #region BlobIterator Members

        public void Destroy() {
            container.Remove(this);
        }

        #endregion


        /// <summary>
        /// Only the stream form holds a resource to release.
        /// </summary>
        public override void Dispose() {
            if (stream != null) {
                stream.Dispose();
            }
        }

        #region BlobIterator Members

        public void GetInfo(out long a_nContentLength, out string a_sContentType, out string a_sContentCharset) {
            a_nContentLength = stream == null ? buf.Length : stream.Length;
            a_sContentType = contentType;
            a_sContentCharset = contentCharset;
        }

        public byte[] GetContent(long a_nOffset, long a_nLength) {
            long total = stream == null ? buf.Length : stream.Length;
            // The test compares offset with total minus length instead of adding offset and
            // length, so the sum cannot overflow. Example with total 10: offset 4 and length 6
            // pass, but offset 5 and length 6 fail because 5 > 4.
            if (a_nOffset < 0 || a_nLength < 0 || a_nOffset > total - a_nLength) {
                throw new BlobIterator_package.InvalidParameter();
            }
            byte[] res = new byte[a_nLength];
            if (stream != null) {
                // A read that ends early, for example because the stream shrank, gives a shorter
                // array instead of an error.
                stream.Position = a_nOffset;
                // A single Read may return fewer bytes than asked, so reading repeats until the
                // chunk is filled or the stream ends; the result is cut to the bytes read.
                int read = 0;
                while (read < a_nLength) {
                    int n = stream.Read(res, read, (int)a_nLength - read);
                    if (n <= 0) {
                        break;
                    }
                    read += n;
                }
                if (read < a_nLength) {
                    Array.Resize(ref res, read);
                }
            }
            else {
                // A request for the whole buffer returns the stored array itself, without a copy.
                if (a_nOffset == 0 && a_nLength == buf.Length) {
                    return buf;
                }
                if (a_nOffset + a_nLength > buf.Length) {
                    throw new BlobIterator_package.InvalidParameter();
                }
                for (int i = 0; i < a_nLength; ++i) {
                    res[i] = buf[a_nOffset + i];
                }
            }
            return res;
        }
        #endregion
    }

    /// <summary>
    /// Adapts a BlobIterator to a read-only, seekable Stream. The length is taken once from GetInfo
    /// at construction and does not change afterwards.
    /// </summary>
    class BlobIteratorStream : Stream {
        private BlobIterator bi;
        long len;
        long pos;

        public BlobIteratorStream(BlobIterator bi) {
            this.bi = bi;
            string contentType, contentCharset;
            bi.GetInfo(out len, out contentType, out contentCharset);
            pos = 0;
        }

        public BlobIteratorStream(BlobIterator bi, out string contentType, out string contentCharset) {
            this.bi = bi;
            bi.GetInfo(out len, out contentType, out contentCharset);
            pos = 0;
        }

        /// <summary>
        /// Destroy failures are swallowed, so closing the stream does not throw when the remote
        /// iterator is already gone.
        /// </summary>
        public override void Close() {
            base.Close();
            try {
                bi.Destroy();
            }
            catch {
            }
        }

        public override bool CanRead {
            get { return true; }
        }

        public override bool CanSeek {
            get { return true; }
        }

        public override bool CanTimeout {
            get { return false; }
        }

        public override bool CanWrite {
            get { return false; }
        }

        public override long Length {
            get { return len; }
        }

        public override long Position {
            get {
                return pos;
            }
            set {
                pos = value;
            }
        }

        /// <summary>
        /// Clamps count to the bytes left. Example: len 10, pos 8, count 5 gives GetContent(8, 2).
        /// The position advances by the bytes actually returned, and Read returns 0 at or past the
        /// end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) {
            if (pos >= len) {
                return 0;
            }
            if (pos + count > len) {
                count = (int)(len - pos);
            }
            byte[] buf = bi.GetContent(pos, count);
            pos += buf.Length;
            for (int i = 0; i < buf.Length; ++i) {
                buffer[offset + i] = buf[i];
            }
            return buf.Length;
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetLength(long value) {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Flush() {
        }

        /// <summary>
        /// The position is not clamped. A position at or past Length makes the next Read return 0.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin) {
            switch (origin) {
                case SeekOrigin.Begin:
                    pos = offset;
                    break;
                case SeekOrigin.End:
                    pos = len + offset;
                    break;
                case SeekOrigin.Current:
                    pos += offset;
                    break;
            }
            return pos;
        }
    }
}
