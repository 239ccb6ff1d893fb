namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Define contract for privacy mask feature management.
    /// </summary>
    public interface IPrivacyMaskSettings
    {
        /// <summary>
        /// Gets or sets the camera identifier.
        /// </summary>
        string CameraName { get; set; }

        /// <summary>
        /// Gets or sets the list of the privacy masks coordinates.
        /// </summary>
        /// <remarks>
        /// <para>One privacy mask is defined as a collection of <see cref="PointF"/>.</para>
        /// <para>Every privacy mask is identified in the dictionary with unique key.</para>
        /// </remarks>
        Dictionary<string, List<PointF>> Masks { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        IPrivacyMaskSettings Clone();
    }
}
