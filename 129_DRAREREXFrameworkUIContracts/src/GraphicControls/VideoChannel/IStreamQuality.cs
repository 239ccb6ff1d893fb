using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents UI element which displays info about stream quality.
    /// </summary>
    public interface IStreamQuality : IWidget
    {
        /// <summary>
        /// Sets quality to be displayed. 
        /// </summary>
        void SetQuality(CameraStreamResolution quality);

        /// <summary>
        /// Clears all displaying quality.
        /// </summary>
        void Clear();
    }
}
