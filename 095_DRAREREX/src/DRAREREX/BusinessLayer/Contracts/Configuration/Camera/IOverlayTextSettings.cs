namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Defines settings management contract for the camera overlay text feature.
    /// </summary>
    public interface IOverlayTextSettings
    {
        /// <summary>
        /// Gets or sets the camera identifier.
        /// </summary>
        /// <value>
        /// The camera name.
        /// </value>
        string CameraName { get; set; }

        /// <summary>
        /// Gets or sets the overlay text areas stored as rectangles.
        /// </summary>
        /// <value>
        /// The rectangles.
        /// </value>
        Dictionary<string, RectangleF> Rectangles { get; set; }

        /// <summary>
        /// Gets or sets the overlay text areas text colors stored as dictionary.
        /// </summary>        
        Dictionary<string, Color> Colors { get; set; }

        /// <summary>
        /// Gets or sets the overlay text areas texts stored as dictionary.
        /// </summary>        
        Dictionary<string, string> Texts { get; set; }      

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        IOverlayTextSettings Clone();      
    }
}
