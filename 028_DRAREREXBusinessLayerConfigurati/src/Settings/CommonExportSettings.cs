namespace DRAREREX.BusinessLayer.Configuration.Settings
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Framework.BaseUtils.Logging;
    using Framework.UI.Utility;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;

    /// <summary>
    /// Settings for export.
    /// </summary>
    public class CommonExportSettings: ICommonExportSettings, IDisposable
    {
        private bool _isDisposed;
        private string _tempFileForWatermark;
        private string _tempFilePdfBackground;

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        #region Implementation of ICommonExportSettings
        /// <summary>
        /// Export PDF background image path.
        /// </summary>
        /// <value>The PDF background image path.</value>
        public string PdfBackgroundPath { get; set; }
        /// <summary>
        /// Export PDF background image.
        /// </summary>
        /// <value>The PDF background image.</value>
        public byte[] PdfBackgroundImage { get; set; }
        /// <summary>
        /// Position of the comment text block on the exported PDF page.
        /// </summary>
        /// <value>Position of the comment text block.</value>
        public RectangleF PdfCommentPosition { get; set; }
        /// <summary>
        /// Position of the timestamp text block on the exported PDF page.
        /// </summary>
        /// <value>Position of the timestamp text block.</value>
        public RectangleF PdfTimestampPosition { get; set; }
        /// <summary>
        /// Position of the snapshot image on the exported PDF page.
        /// </summary>
        /// <value>Position of the snapshot image.</value>
        public RectangleF PdfSnapshotPosition { get; set; }
        /// <summary>
        /// PDF text font.
        /// </summary>
        /// <value>The PDF text font.</value>
        public Font PdfTextFont { get; set; }
        /// <summary>
        /// PDF text color.
        /// </summary>
        /// <value>The PDF text color.</value>
        public Color PdfTextColor { get; set; }
        /// <summary>
        /// Font table available for export.
        /// </summary>
        /// <value>The PDF font data.</value>
        public byte[] PdfFontData { get; set; }
        /// <summary>
        /// PDF font table index.
        /// </summary>
        /// <value>The PDF font index.</value>
        public int PdfFontIndex { get; set; }
        /// <summary>
        /// PDF page layout.
        /// </summary>
        /// <value>The PDF page layout.</value>
        public EPdfLayout PdfLayout { get; set; }

        /// <summary>
        /// Export watermark image's path.
        /// </summary>
        /// <value>The export watermark path.</value>
        public string ExportWatermarkPath { get; set; }
        /// <summary>
        /// Export watermark opacity percent.
        /// </summary>
        /// <value>The export watermark opacity percent.</value>
        public int ExportWatermarkOpacity { get; set; }
        /// <summary>
        /// Export watermark border on left (percents).
        /// </summary>
        public int ExportWatermarkBorderLeft { get; set; }
        /// <summary>
        /// Export watermark border on right (percents).
        /// </summary>
        public int ExportWatermarkBorderRight { get; set; } = 100;
        /// <summary>
        /// Export watermark border on top (percents).
        /// </summary>
        public int ExportWatermarkBorderTop { get; set; }
        /// <summary>
        /// Export watermark border on bottom (percents).
        /// </summary>
        public int ExportWatermarkBorderBottom { get; set; } = 100;
        /// <summary>
        /// Export watermark image.
        /// </summary>
        /// <value>The export watermark image.</value>
        public byte[] ExportWatermarkImage { get; set; }
        /// <summary>
        /// Creates temporary file for watermark image.
        /// </summary>
        public void CreateTempFileForWatermark()
        {
            // With no image bytes the current path and temp file are left untouched.
            if (ExportWatermarkImage == null)
            {
                return;
            }

            deleteTempFile(_tempFileForWatermark);
            // The old temp file is deleted first so repeated calls leave at most one watermark
            // file behind; the new path is kept both for the caller and for cleanup on Dispose.
            ExportWatermarkPath = _tempFileForWatermark = Path.GetTempFileName();

            // Decoding and re-saving as PNG means the temp file is always PNG whatever format the
            // bytes held; bytes that are not an image throw here, after the path was already
            // replaced.
            using (var ms = new MemoryStream(ExportWatermarkImage))
            using (var bmp = new Bitmap(ms))
            {
                bmp.Save(ExportWatermarkPath, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Loads watermark data from the image file specified.
        /// </summary>
        public void LoadWatermarkDataFromFile()
        {
            // Any failure, including a null or missing path or an unreadable image, clears the
            // image bytes instead of throwing.
            try
            {
                using (var bmp = new Bitmap(ExportWatermarkPath))
                using (var ms = new MemoryStream())
                {
                    // Re-encoding to PNG keeps the stored bytes in one format, matching what
                    // CreateTempFileForWatermark writes back.
                    bmp.Save(ms, ImageFormat.Png);
                    ExportWatermarkImage = ms.ToArray();
                }
            }
            catch (Exception)
            {
                ExportWatermarkImage = null;
            }
        }


        /// <summary>
        /// Creates the temporary file for PDF background.
        /// </summary>
        public void CreateTempFileForPdfBackground()
        {
            if (PdfBackgroundImage == null)
            {
                return;
            }

            // Same order as the watermark: remove the previous temp file, then take a fresh one so
            // only one background file is owned at a time.
            deleteTempFile(_tempFilePdfBackground);
            PdfBackgroundPath = _tempFilePdfBackground = Path.GetTempFileName();

            using (var ms = new MemoryStream(PdfBackgroundImage))
            using (var bmp = new Bitmap(ms))
            {
                bmp.Save(PdfBackgroundPath, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Loads the PDF background image data from the file specified.
        /// </summary>
        public void LoadPdfBackgroundDataFromFile()
        {
            try
            {
                // Any failure clears PdfBackgroundImage rather than keeping stale bytes.
                using (var bmp = new Bitmap(PdfBackgroundPath))
                using (var ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Png);
                    PdfBackgroundImage = ms.ToArray();
                }
            }
            catch (Exception)
            {
                PdfBackgroundImage = null;
            }
        }


        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Only the temp files this instance created are deleted; paths set from outside are never
        /// removed. There is no finalizer, so files are deleted only when Dispose is called.
        /// </summary>
        void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops.
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                deleteTempFile(_tempFileForWatermark);
                deleteTempFile(_tempFilePdfBackground);
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Null or empty means no temp file was created; delete failures are only traced so
        /// disposal never throws.
        /// </summary>
        private void deleteTempFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Log.Trace($"Could not delete temporary file: {filePath}. {ex.Message}.");
            }
        }
    }
}
