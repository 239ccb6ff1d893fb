using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    /// <summary>
    /// Defines export settings common to PDF output and watermarks; each image is kept both as a
    /// path and as data the user can change.
    /// </summary>
    public interface ICommonExportSettings
    {
        #region Exported Pdf Background settings

        /// <summary>
        /// Gets or sets path to pdf exported files background image.
        /// </summary>
        /// <remarks>
        /// Specifies image path that will never change.
        /// Used for saving of image path to XML file.
        /// </remarks>
        string PdfBackgroundPath { get; set; }

        /// <summary>
        /// Gets or sets image data of pdf exported files background image.
        /// </summary>
        /// <remarks>
        /// Specifies image data that can be changed by user.
        /// </remarks>
        byte[] PdfBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets pdf comment RectangleF position.
        /// </summary>
        RectangleF PdfCommentPosition { get; set; }

        /// <summary>
        /// Gets or sets pdf timestamp RectangleF position.
        /// </summary>
        RectangleF PdfTimestampPosition { get; set; }

        /// <summary>
        /// Gets or sets pdf snapshot RectangleF position.
        /// </summary>
        RectangleF PdfSnapshotPosition { get; set; }

        /// <summary>
        /// Gets or sets pdf comment Font.
        /// </summary>
        Font PdfTextFont { get; set; }

        /// <summary>
        /// Gets or sets pdf comment Font color.
        /// </summary>
        Color PdfTextColor { get; set; }

        /// <summary>
        /// Gets or sets pdf 'PrivateFontCollection' font data.
        /// </summary>
        byte[] PdfFontData { get; set; }

        /// <summary>
        /// Gets or sets pdf comment Font index in 'PrivateFontCollection' font data array.
        /// </summary>
        int PdfFontIndex { get; set; }

        /// <summary>
        /// Gets or sets PDF format layout.
        /// </summary>
        EPdfLayout PdfLayout { get; set; }

        #endregion

        #region Watermarks settings

        /// <summary>
        /// Gets or sets full path to exported files watermark image.
        /// </summary>
        /// <remarks>
        /// Specifies image path that will never change.
        /// Used for saving of image path to XML file.
        /// </remarks>
        string ExportWatermarkPath { get; set; }

        /// <summary>
        /// Gets or sets image data of current exported PDF file watermark image.
        /// </summary>
        /// <remarks>
        /// Specifies image data that can be changed by user.
        /// </remarks>
        byte[] ExportWatermarkImage { get; set; }

        /// <summary>
        /// Gets or sets exported files watermark image opacity.
        /// </summary>
        int ExportWatermarkOpacity { get; set; }

        /// <summary>
        /// Gets or sets exported files watermark image bottom border margins.
        /// </summary>
        int ExportWatermarkBorderBottom { get; set; }

        /// <summary>
        /// Gets or sets exported files watermark image left border margins.
        /// </summary>
        int ExportWatermarkBorderLeft { get; set; }

        /// <summary>
        /// Gets or sets exported files watermark image right border margins.
        /// </summary>
        int ExportWatermarkBorderRight { get; set; }

        /// <summary>
        /// Gets or sets exported files watermark image top border margins.
        /// </summary>
        int ExportWatermarkBorderTop { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the watermark image data to a temporary file.
        /// </summary>
        void CreateTempFileForWatermark();

        /// <summary>
        /// Loads the watermark image data from its file into ExportWatermarkImage.
        /// </summary>
        void LoadWatermarkDataFromFile();

        /// <summary>
        /// Writes the PDF background image data to a temporary file.
        /// </summary>
        void CreateTempFileForPdfBackground();

        /// <summary>
        /// Loads the PDF background image data from its file into PdfBackgroundImage.
        /// </summary>
        void LoadPdfBackgroundDataFromFile();

        #endregion
    }
}
