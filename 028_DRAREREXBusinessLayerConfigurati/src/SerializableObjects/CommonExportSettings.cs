/*
 * Holds PDF layout and watermark export settings, and moves the watermark and PDF background
 * images between in-memory PNG bytes and temporary files. The Create methods write the byte array
 * to a new temp file and point the matching path property at it. The Load methods read the image
 * at the path back into PNG bytes. Each temp file created is tracked in a private field, so a
 * later Create call or Dispose deletes it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer.ExportSettings;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    public class CommonExportSettings : ICommonExportSettings, IDisposable
    {
        private bool _isDisposed;
        /// <summary>
        /// Only paths recorded in these fields are ever deleted; a path assigned from outside is
        /// left alone.
        /// </summary>
        private string _tempFileForWatermark;
        private string _tempFilePdfBackground;

        protected ILogger Log
        {
            get { return DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        public string PdfBackgroundPath { get; set; }

        public byte[] PdfBackgroundImage { get; set; }

        public RectangleF PdfCommentPosition { get; set; }

        public RectangleF PdfTimestampPosition { get; set; }

        public RectangleF PdfSnapshotPosition { get; set; }

        public Font PdfTextFont { get; set; }

        public Color PdfTextColor { get; set; }

        public EPdfLayout PdfLayout { get; set; }

        public string ExportWatermarkPath { get; set; }

        public int ExportWatermarkOpacity { get; set; }

        public int ExportWatermarkBorderLeft { get; set; }

        public int ExportWatermarkBorderTop { get; set; }

        /// <summary>
        /// Right and bottom borders default to 100, while left and top default to 0.
        /// </summary>
        public int ExportWatermarkBorderRight { get; set; } = 100;

        public int ExportWatermarkBorderBottom { get; set; } = 100;

        public byte[] ExportWatermarkImage { get; set; }

        public void CreateTempFileForWatermark()
        {
            // With no bytes nothing changes: the current path and any earlier temp file stay as
            // they are.
            if (ExportWatermarkImage == null)
            {
                return;
            }

            // Path.GetTempFileName creates a new file on every call, so the previous one is
            // deleted first to avoid leaving files behind.
            deleteTempFile(_tempFileForWatermark);

            ExportWatermarkPath = _tempFileForWatermark = Path.GetTempFileName();

            using (var ms = new MemoryStream(ExportWatermarkImage))
            using (var bitmap = new Bitmap(ms))
            {
                // Whatever format the bytes held, the temp file is written as PNG; undecodable
                // bytes throw here after the path already points at the empty temp file.
                bitmap.Save(ExportWatermarkPath, ImageFormat.Png);
            }
        }

        public void LoadWatermarkDataFromFile()
        {
            // Any exception, including a null or missing path, clears the bytes instead of
            // propagating, so null afterwards signals a failed load.
            try
            {
                using (var bitmap = new Bitmap(ExportWatermarkPath))
                using (var ms = new MemoryStream())
                {
                    // Re-saving through Bitmap normalizes any input format to PNG bytes.
                    bitmap.Save(ms, ImageFormat.Png);
                    ExportWatermarkImage = ms.ToArray();
                }
            }
            catch (Exception)
            {
                ExportWatermarkImage = null;
            }
        }

        public void CreateTempFileForPdfBackground()
        {
            if (PdfBackgroundImage == null)
            {
                return;
            }

            // Same replace-then-create sequence as the watermark temp file.
            deleteTempFile(_tempFilePdfBackground);

            PdfBackgroundPath = _tempFilePdfBackground = Path.GetTempFileName();

            using (var ms = new MemoryStream(PdfBackgroundImage))
            using (var bitmap = new Bitmap(ms))
            {
                bitmap.Save(PdfBackgroundPath, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void LoadPdfBackgroundDataFromFile()
        {
            try
            {
                using (var bitmap = new Bitmap(PdfBackgroundPath))
                using (var ms = new MemoryStream())
                {
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    PdfBackgroundImage = ms.ToArray();
                }
            }
            catch (Exception)
            {
                PdfBackgroundImage = null;
            }
        }

        /// <summary>
        /// See <see cref="IDisposable"/>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // Temp files are deleted only on the explicit Dispose path, and the flag makes
            // repeated Dispose calls do nothing.
            if (disposing)
            {
                deleteTempFile(_tempFileForWatermark);
                deleteTempFile(_tempFilePdfBackground);
            }

            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void deleteTempFile(string filePath)
        {
            // Null or empty means no temp file has been created yet.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            try
            {
                // Failures such as a locked file are only traced, so disposal continues with the
                // next file.
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                Log.Trace($"Could not delete temporary file: {filePath}. {e.Message}.");
            }
        }
    }
}
