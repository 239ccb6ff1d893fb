using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// A strategy for selecting a layout that is appropriate for the passed camera type.
    /// </summary>
    public interface ILayoutForCameraStrategy
    {
        /// <summary>
        /// Gets the suitable layout of a camera type.
        /// </summary>
        /// <param name="cameraAdapter">The camera adapter.</param>
        /// <returns>The suitable layout.</returns>
        ILayout GetSuitableLayout(ICameraAdapter cameraAdapter);
    }
}
