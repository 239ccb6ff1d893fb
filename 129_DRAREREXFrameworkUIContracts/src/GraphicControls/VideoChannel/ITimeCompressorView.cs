using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents time compressor view.
    /// </summary>
    public interface ITimeCompressorView : IWidget
    {
        /// <summary>
        /// Gets or sets notification.
        /// </summary>
        string Notification { get; set; }

        /// <summary>
        /// Gets play control widget.
        /// </summary>
        ITimeCompressorPlayControl PlayControl { get; }

        /// <summary>
        /// Sets whether playing control is visible or not.
        /// </summary>
        void SetPlayControlAvailable(bool isAvailabble);
    }
}
