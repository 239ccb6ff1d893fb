namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl
{
    using System;
    using System.Drawing;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;

    /// <summary>
    /// Such control allows to create a mask for image using HSV color space. 
    /// </summary>
    public interface IHsvControl : IGraphicControl
    {
        /// <summary>
        /// Occurs when the selected area is changed.
        /// </summary>
        event EventHandler SelectedAreaChanged;

        /// <summary>
        /// Gets the etalon image.
        /// </summary>
        Bitmap EtalonImage { get; }

        /// <summary>
        /// Gets or sets the hue minimum.
        /// </summary>
        double HueMin { get; set; }

        /// <summary>
        /// Gets or sets the hue maximum.
        /// </summary>
        double HueMax { get; set; }

        /// <summary>
        /// Gets or sets the satiration minimum.
        /// </summary>
        double SatMin { get; set; }

        /// <summary>
        /// Gets or sets the satiration maximum.
        /// </summary>
        double SatMax { get; set; }
    }
}
