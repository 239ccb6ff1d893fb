using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Watermark placed on exported video.
    /// </summary>
    public interface IWatermarkSettings
    {
        /// <summary>
        /// Gets or sets the path to BMP file with watermark image.
        /// </summary>
        string ExportWatermarkPath { get; set; }

        /// <summary>
        /// Gets or sets the opacity of the watermark image as a percentage, with possible values of 0 to 100.
        /// </summary>
        int ExportWatermarkOpacity { get; set; }


        /// <summary>
        /// The border values set the margins that offset the watermark from the frame edges.
        /// </summary>
        int ExportWatermarkBorderBottom { get; set; }

        int ExportWatermarkBorderLeft { get; set; }


        int ExportWatermarkBorderRight { get; set; }

        int ExportWatermarkBorderTop { get; set; }
    }
}
